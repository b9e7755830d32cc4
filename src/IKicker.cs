/// <summary>
/// Whoever kicks: kickables read the point and direction of the latest kick from it.
/// </summary>
public interface IKicker
{
	KickInfo lastKick { get; }
}
