/*
 * Serves the landing cutscene dialogue as the master server. On init it reads the saved landing
 * scene state once and picks the matching one of four dialogues, or none for any other state.
 * GetDialogue hands it out only after the server is unlocked. When the dialogue finishes, it is
 * cleared so it is not served again until InitInternal runs again.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_CutSceneDialogueServer : LND_BaseDialogueServer
    {
        [SerializeField]
        private BaseDialogue _arrivalDialogue;

        [SerializeField]
        private BaseDialogue _owlMeetDialogue;

        [SerializeField]
        private BaseDialogue _owlUnlockDialogue;

        [SerializeField]
        private BaseDialogue _crowBackDialogue;

        BaseDialogue _dialogue;

        SlotBiomeData.PersistentBiomeData.WF.Landing _save;

        public override bool isMaster => true;

        protected override void InitInternal()
        {
            CaptureSaveData();
            // Order matters here, because SetCurrentDialogue reads _save, so the save has to be
            // captured first.
            SetCurrentDialogue();
        }

        void CaptureSaveData()
        {
            _save = UnityAutoSingleton<SaveManager, ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.landing;
        }

        public override BaseDialogue GetDialogue()
        {
            // While the server is locked this returns null, the same value as when no cutscene
            // applies.
            if (false == _isUnlocked) return null;
            return _dialogue;
        }

        void SetCurrentDialogue()
        {
            // The choice is fixed at init. A later change to sceneState does not change _dialogue.
            switch (_save.sceneState.value)
            {
                default:
                    _dialogue = null;
                    break;
                case WFL_SceneState.Arrival:
                    _dialogue = _arrivalDialogue;
                    break;
                case WFL_SceneState.OwlMeet:
                    _dialogue = _owlMeetDialogue;
                    break;
                case WFL_SceneState.OwlUnlock:
                    _dialogue = _owlUnlockDialogue;
                    break;
                case WFL_SceneState.CrowBack:
                    _dialogue = _crowBackDialogue;
                    break;
            }
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
        }
    }
}
