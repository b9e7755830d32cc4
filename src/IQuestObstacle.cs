/// <summary>
/// An obstacle that belongs to a quest and records how the vehicle passed it.
/// </summary>
public interface IQuestObstacle : IObstacle
{
	QuestName questName { get; }
	QuestObstaclePassState passState { get; }
}
