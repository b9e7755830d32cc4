/// <summary>
/// A component that reacts to the kicks its KickableMaster forwards.
/// </summary>
public interface IKickObserver
{
	void Init();

	void OnKick(IKicker kicker);
}
