/*
 * Binds the boss dialogue to the persistent landing save, which supplies both the before-boss
 * scene-state check and the stored completion flag.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_BossDialogueServer : LND_BossDialogueServer
    {
        private SlotBiomeData.PersistentBiomeData.KC.Landing _save;

        protected override bool properSceneState =>
            KCL_SceneState.BeforeBoss == (KCL_SceneState) _save.sceneState;

        protected override bool dialogueComplete
        {
            get => _save.bossDialogueComplete;
            set => _save.bossDialogueComplete = value;
        }

        protected override void InitInternal()
        {
            base.InitInternal();
            // Both overridden properties read _save, so they need this to have run first.
            _save = SaveManager.I.activeSlot.persistentBiomeData.kc.landing;
        }
    }
}
