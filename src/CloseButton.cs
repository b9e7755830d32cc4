/// <summary>
/// Which of the popup window's two buttons also closes the window when pressed.
/// </summary>
public enum CloseButton
{
	Left,
	Right,
	Both,
}
