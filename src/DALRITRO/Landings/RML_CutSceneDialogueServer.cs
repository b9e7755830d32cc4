/*
 * Serves the RM Landing cutscene dialogues by choosing one of three serialized dialogues once at
 * init from the persisted scene state. The choice is held in _dialogue until that dialogue
 * finishes, and it is handed out only while the server is unlocked.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings {

    public class RML_CutSceneDialogueServer : LND_BaseDialogueServer {

        public override bool isMaster {
            get {
                return true;
            }
        }

        [UnityEngine.SerializeField]
        private BaseDialogue _arrivalDialogue;
        [UnityEngine.SerializeField]
        private BaseDialogue _goatMeetDialogue;
        [UnityEngine.SerializeField]
        private BaseDialogue _goatUnlockDialogue;

        private BaseDialogue _dialogue;
        private SlotBiomeData.PersistentBiomeData.RM.Landing _save;

        protected override void InitInternal() {
            CaptureSaveData();
            SetCurrentDialogue();
        }

        private void CaptureSaveData() {
            _save = SaveManager.I.activeSlot.persistentBiomeData.rm.landing;
        }
        
        public override BaseDialogue GetDialogue() {
            // Returns null while locked, so callers get nothing even when a cutscene is pending.
            if (!_isUnlocked) {
                return null;
            }
            return _dialogue;
        }

        private void SetCurrentDialogue() {
            switch (_save.sceneState.value) {
                case RML_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                case RML_SceneState.GoatMeet:
                    _dialogue = _goatMeetDialogue;
                    break;
                case RML_SceneState.GoatUnlock:
                    _dialogue = _goatUnlockDialogue;
                    break;
                // Any other state, such as BeforeBoss, leaves no cutscene to serve.
                default:
                    _dialogue = null;
                    break;
            }
        }

        public override void OnDialogueFinished() {
            // Clearing it makes later GetDialogue calls return null, so the same cutscene is not
            // served again until InitInternal runs anew.
            _dialogue = null;
        }

    }

}
