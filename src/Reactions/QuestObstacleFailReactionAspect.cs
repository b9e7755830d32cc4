/*
 * Fail reaction that responds only to obstacles passed with Failure state.
 */
namespace Reactions 
{
    public class QuestObstacleFailReactionAspect : QuestObstacleBaseFailReactionAspect
    {
        protected override QuestObstaclePassState requiredState => QuestObstaclePassState.Failure;
    } 
}
