/*
 * Fail reaction that responds only to obstacles whose pass state is Ignored.
 */
namespace Reactions 
{
    public class QuestObstacleMissReactionAspect : QuestObstacleBaseFailReactionAspect
    {
        protected override QuestObstaclePassState requiredState => QuestObstaclePassState.Ignored;
    } 
}
