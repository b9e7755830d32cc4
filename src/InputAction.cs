/// <summary>
/// Input action ids, as passed to InputPlayer's button and axis reads. The direction ids are the
/// ones the backlight scroll bar reads by number (17 to 20); the others are picked apart from
/// every id the code reads as a bare number.
/// </summary>
public static class InputAction
{
	public const int Use = 4;
	public const int Zoom = 5;
	public const int Back = 6;
	public const int Skip = 7;
	public const int MasterMenu = 8;
	public const int PauseMenu = 10;
	public const int UI_Confirm = 12;
	public const int UI_Decline = 13;
	public const int TurnLeftPage = 14;
	public const int TurnRightPage = 15;
	public const int Up = 17;
	public const int Down = 18;
	public const int Left = 19;
	public const int Right = 20;
	public const int KEY_EVENT_C = 33;
	public const int KEY_EVENT_V = 34;
	public const int JOYSTICK_EVENT_C = 35;
	public const int JOYSTICK_EVENT_V = 36;
}
