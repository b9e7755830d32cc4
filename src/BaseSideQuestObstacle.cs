/*
 * Same as a quest obstacle, except generation depends only on the side quest matching questName,
 * whatever that quest's state.
 */
using DALRITRO.Utilities;

public abstract class BaseSideQuestObstacle : BaseQuestObstacle
{
    public override bool canGenerate
    {
        get
        {
            var quest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.sideQuest;
            return (quest && quest.questName == questName);
        }
    }
}
