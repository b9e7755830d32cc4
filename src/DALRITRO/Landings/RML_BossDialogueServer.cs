/*
 * Serves the RM Landing boss dialogue, gating it on the saved scene state being BeforeBoss and
 * keeping its completion flag in persistent save data rather than in this object.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings {

    public class RML_BossDialogueServer : LND_BossDialogueServer {

        private SlotBiomeData.PersistentBiomeData.RM.Landing _save;

        protected override bool properSceneState {
            get {
                return (RML_SceneState.BeforeBoss == _save.sceneState.value);
            }
        }

        protected override bool dialogueComplete {
            get {
                return _save.bossDialogueComplete;
            }
            set {
                _save.bossDialogueComplete = value;
            }
        }

        protected override void InitInternal() {
            base.InitInternal();
            // Both properties read through _save, so they are valid only after this has run.
            _save = SaveManager.I.activeSlot.persistentBiomeData.rm.landing;
        }

    }

}
