/// <summary>
/// Side a kick is aimed at.
/// </summary>
public enum KickDirection
{
	Left,
	Right,
}
