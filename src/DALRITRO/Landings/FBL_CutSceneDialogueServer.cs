/*
 * Serves the arrival cut-scene dialogue for the landing and reports itself as the master server.
 * On init it reads the landing save from the active slot, then picks a dialogue from the saved
 * scene state. GetDialogue returns that dialogue only once the server is unlocked. Finishing the
 * dialogue clears it, so it is served a single time.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class FBL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        public override bool isMaster => true;

        [SerializeField] private BaseDialogue _arrivalDialogue;

        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.FB.Landing _save;

        protected override void InitInternal()
        {
            // The save has to be captured first, because SetCurrentDialogue reads the scene state
            // from it.
            CaptureSaveData();

            SetCurrentDialogue();
        }

        private void CaptureSaveData()
        {
            _save = SaveManager.I.activeSlot.persistentBiomeData.fb.landing;
        }

        public override BaseDialogue GetDialogue()
        {
            // A locked server returns null even when a dialogue is selected.
            // FBL_DialogueServerHelper.OnArrival is what unlocks it.
            if (false == _isUnlocked)
            {
                return null;
            }

            return _dialogue;
        }

        /// <summary>
        /// Only the Arrival state has a dialogue. Every other scene state leaves the server with
        /// nothing to serve.
        /// </summary>
        private void SetCurrentDialogue()
        {
            FBL_SceneState sceneState = _save.sceneState.value;

            switch (sceneState)
            {
                case FBL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    return;
                default:
                    _dialogue = null;
                    return;
            }
        }

        /// <summary>
        /// After this, GetDialogue returns null until InitInternal runs again.
        /// </summary>
        public override void OnDialogueFinished()
        {
            _dialogue = null;
        }
    }
}
