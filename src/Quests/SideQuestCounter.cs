/*
 * Progress counter bound to the quest manager's side quest.
 */
using DALRITRO.Utilities;

namespace Quests
{
    public class SideQuestCounter : BaseQuestCounter
    {
        protected override Quest quest => QuestManager.I.sideQuest;
    }
}
