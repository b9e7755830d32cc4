namespace Quests
{
	/// <summary>
	/// A quest obstacle that registers itself in an ObstacleVisibility set while it is seen.
	/// </summary>
	public interface IVisibileObstacle : IObstacle
	{
	}
}
