/*
 * Offers the cut-scene dialogue for the saved scene state of this landing, chosen once at init
 * after the save is captured. Finishing the dialogue clears it, so it is not offered again.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _arrivalDialogue;
        [SerializeField] private BaseDialogue _girlfriendDialogue;

        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.SW.Landing _save;


        public override bool isMaster => true;


        protected override void InitInternal()
        {
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData() => _save = UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.sw.landing;


        public override BaseDialogue GetDialogue() => _isUnlocked ? _dialogue : null;

        private void SetCurrentDialogue()
        {
            // Only Arrival and Girlfriend have cut-scene dialogues; any other state leaves none,
            // so GetDialogue returns null even when the server is unlocked.
            switch (_save.sceneState.value)
            {
                case SWL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                case SWL_SceneState.Girlfriend:
                    _dialogue = _girlfriendDialogue;
                    break;
                default:
                    _dialogue = null;
                    break;
            }
        }

        public override void OnDialogueFinished() => _dialogue = null;
    }
}
