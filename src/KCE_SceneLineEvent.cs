/// <summary>
/// Steps of the constellation challenge's opening that the manager raises for the camera and Chu.
/// </summary>
public enum KCE_SceneLineEvent
{
	ChuAppeared,
	ChuArrived,
	SpolohFlewAway,
}
