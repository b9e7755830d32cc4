/// <summary>
/// Input action ids, as passed to InputPlayer's button and axis reads: each is the id of its action in
/// Consts.Input.Action, the ids the code also reads as bare numbers (e.g. 22, Back, in the pause menu).
/// </summary>
public static class InputAction
{
	public const int Use = Consts.Input.Action.Use;
	public const int Zoom = Consts.Input.Action.Key_Ctrl;
	public const int Back = Consts.Input.Action.Back;
	public const int Skip = Consts.Input.Action.Skip;
	public const int MasterMenu = Consts.Input.Action.Key_Esc;
	public const int PauseMenu = Consts.Input.Action.Button_Start;
	public const int UI_Confirm = Consts.Input.Action.Confirm;
	public const int UI_Decline = Consts.Input.Action.Decline;
	public const int TurnLeftPage = Consts.Input.Action.LeftClue;
	public const int TurnRightPage = Consts.Input.Action.RightClue;
	public const int Up = Consts.Input.Action.Up;
	public const int Down = Consts.Input.Action.Down;
	public const int Left = Consts.Input.Action.Left;
	public const int Right = Consts.Input.Action.Right;
	public const int KEY_EVENT_C = Consts.Input.Action.Key_CtrlLeft;
	public const int KEY_EVENT_V = Consts.Input.Action.Key_CtrlRight;
	public const int JOYSTICK_EVENT_C = Consts.Input.Action.Button_LT;
	public const int JOYSTICK_EVENT_V = Consts.Input.Action.Button_RT;
}
