/*
 * Picks one cut-scene dialogue at init from the saved landing scene state, and hands it out only
 * while the server is unlocked. InitInternal captures the save, and then SetCurrentDialogue maps
 * Arrival and FerretMeet to their serialized dialogues; any other state gives null. Finishing the
 * dialogue clears it, so every later GetDialogue call returns null until init runs again.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class GFL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField] private BaseDialogue _arrivalDialogue;
        [SerializeField] private BaseDialogue _ferretMeetDialogue;

        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.GF.Landing _save;
        
        public override bool isMaster => true;

        protected override void InitInternal()
        {
            // The save must be captured first, because SetCurrentDialogue reads _save.
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData()
        {
            _save = SaveManager.I.activeSlot.persistentBiomeData.gf.landing;
        }

        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked)
            {
                return null;
            }
            return _dialogue;
        }

        private void SetCurrentDialogue()
        {
            // The state is read only once, at init, so a change to the saved state later in the
            // same scene does not change the chosen dialogue.
            switch (_save.sceneState.value)
            {
                case GFL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                case GFL_SceneState.FerretMeet:
                    _dialogue = _ferretMeetDialogue;
                    break;
                default:
                    _dialogue = null;
                    break;
            }
        }

        public override void OnDialogueFinished()
        {
            // Clearing the field makes the cut scene play only once per init.
            _dialogue = null;
        }
    }
}
