/// <summary>
/// Moments of the desert challenge that the manager raises for the camera, Chu, the mummy and the TV.
/// </summary>
public enum DDE_SceneEvent
{
	ChallengeIntroShown,
	ChuAppeared,
	ChuReachedSearchPoint,
	ChuRequestedTvInteraction,
	ChuReachedExitPoint,
}
