/*
 * Offers the cut-scene dialogue that belongs to the saved scene state of this landing. The choice
 * is made once, in InitInternal, which reads the save and then picks the dialogue. Finishing the
 * dialogue clears the choice, so it is not offered again until the next init.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _arrivalDialogue;
        [SerializeField] private BaseDialogue _chameleonMeetDialogue;
        [SerializeField] private BaseDialogue _chameleonUnlockDialogue;
        [SerializeField] private BaseDialogue _tombDialogue;

        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.DD.Landing _save;


        public override bool isMaster => true;


        protected override void InitInternal()
        {
            // The save must be captured first, because SetCurrentDialogue reads it.
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData() => _save = UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.dd.landing;


        public override BaseDialogue GetDialogue() => _isUnlocked ? _dialogue : null;

        private void SetCurrentDialogue()
        {
            // Arrival, ChameleonMeet, ChameleonUnlock and Tomb each map to their own dialogue;
            // every other state gets none, so GetDialogue returns null.
            switch (_save.sceneState.value)
            {
                case DDL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                case DDL_SceneState.ChameleonMeet:
                    _dialogue = _chameleonMeetDialogue;
                    break;
                case DDL_SceneState.ChameleonUnlock:
                    _dialogue = _chameleonUnlockDialogue;
                    break;
                case DDL_SceneState.Tomb:
                    _dialogue = _tombDialogue;
                    break;
                default:
                    _dialogue = null;
                    break;
            }
        }

        public override void OnDialogueFinished() => _dialogue = null;
    }
}
