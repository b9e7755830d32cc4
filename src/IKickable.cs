/// <summary>
/// Something that can be kicked; when several overlap, the one with the higher order is kicked.
/// </summary>
public interface IKickable
{
	int order { get; }

	void Kick(IKicker kicker);
}
