/// <summary>
/// Laser and crystal colours; the values index four-entry colour arrays, starting at 0.
/// </summary>
public enum KCE_Color
{
	Red = 0,
	Yellow = 1,
	Green = 2,
	Blue = 3,
}
