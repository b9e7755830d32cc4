/// <summary>
/// Poses of Chu while flying out of the car.
/// </summary>
public enum ChuFlyoutPose
{
	Idle,
}
