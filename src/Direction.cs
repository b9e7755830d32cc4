/// <summary>
/// One of the four screen directions, or none.
/// </summary>
public enum Direction
{
	None,
	Left,
	Right,
	Up,
	Down,
}
