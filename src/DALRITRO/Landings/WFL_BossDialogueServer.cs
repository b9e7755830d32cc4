/*
 * Binds the base boss dialogue server to the active slot's landing save. The scene state counts as
 * proper only while the saved sceneState is BeforeBoss, and the completion flag is read from and
 * written to the save.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;

namespace DALRITRO.Landings
{
    public class WFL_BossDialogueServer : LND_BossDialogueServer
    {
        SlotBiomeData.PersistentBiomeData.WF.Landing _save;

        protected override bool properSceneState => WFL_SceneState.BeforeBoss == (WFL_SceneState)_save.sceneState;

        protected override bool dialogueComplete
        {
            get => _save.bossDialogueComplete;
            set => _save.bossDialogueComplete = value;
        }

        protected override void InitInternal()
        {
            base.InitInternal();
            // Both overridden properties read _save, so they can only be used once InitInternal
            // has captured it.
            _save = UnityAutoSingleton<SaveManager, ImmortalAspect>.I.activeSlot.persistentBiomeData.wf.landing;
        }
    }
}
