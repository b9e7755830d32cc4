/*
 * Progress counter bound to the quest manager's main quest.
 */
using DALRITRO.Utilities;

namespace Quests
{
    public class MainQuestCounter : BaseQuestCounter
    {
        protected override Quest quest => QuestManager.I.mainQuest;
    }
}
