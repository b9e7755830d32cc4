/// <summary>
/// An obstacle told when the vehicle enters or leaves its pass trigger.
/// </summary>
public interface IObstacle
{
	void OnPassTrigger(ObstaclePassTriggerState state);
}
