/// <summary>
/// What a driver is doing: driving, thrown out, lying on the ground, walking, or gone.
/// </summary>
public enum DriverState
{
	Drive,
	Flyout,
	Grounded,
	Walk,
	Unavailable,
}
