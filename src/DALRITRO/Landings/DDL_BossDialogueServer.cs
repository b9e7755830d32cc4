/*
 * Supplies the boss dialogue rules for this landing on top of LND_BossDialogueServer. The scene
 * counts as ready only while the saved scene state is BeforeBoss and the DD_Promise quest is
 * active; a missing quest counts as not ready. The completed flag is read from and written to the
 * slot's save.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_BossDialogueServer : LND_BossDialogueServer
    {
        private Quest _promiseQuest;
        private SlotBiomeData.PersistentBiomeData.DD.Landing _save;


        protected override bool properSceneState => properEnumState && properQuestState;
        private bool properEnumState => (DDL_SceneState)_save.sceneState == DDL_SceneState.BeforeBoss;
        private bool properQuestState => _promiseQuest != null && QuestState.Active == _promiseQuest.state;

        protected override bool dialogueComplete { get => _save.bossDialogueComplete; set => _save.bossDialogueComplete = value; }


        protected override void InitInternal()
        {
            base.InitInternal();
            _promiseQuest = UnityAutoSingleton<QuestManager>.I.GetQuest(QuestName.DD_Promise);
            _save = UnityAutoSingleton<SaveManager>.I.activeSlot.persistentBiomeData.dd.landing;
        }
    }
}
