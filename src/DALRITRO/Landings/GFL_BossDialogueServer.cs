/*
 * Connects the base boss dialogue server to the GF landing save. The scene-state check and the
 * dialogue-complete flag both read and write the landing record that InitInternal captures.
 */
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class GFL_BossDialogueServer : LND_BossDialogueServer
    {
        private SlotBiomeData.PersistentBiomeData.GF.Landing _save;

        /// <summary>
        /// This is true only while the saved scene state is BeforeBoss. It reads _save, so it gives
        /// a usable answer only after InitInternal has run.
        /// </summary>
        protected override bool properSceneState => GFL_SceneState.BeforeBoss == _save.sceneState;
        protected override bool dialogueComplete    {
                                                        get => _save.bossDialogueComplete;
                                                        set => _save.bossDialogueComplete = value;
                                                    }

        protected override void InitInternal()
        {
            base.InitInternal();
            // The record is captured after the base init has finished.
            _save = SaveManager.I.activeSlot.persistentBiomeData.gf.landing;
        }
    }
}
