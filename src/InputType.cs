/// <summary>
/// Kinds of input device a player can be using. The input system sets the first names; some
/// callers name the same devices otherwise (the aliases below).
/// </summary>
public enum InputType
{
	None,

	Keyboard,
	Touch,
	GamepadXbox,
	GamepadDualShock,
	GamepadSteam,
	GamepadUnknown,
	PS4,
	Switch,

	PC = Keyboard,
	Touchscreen = Touch,
	Xbox = GamepadXbox,
	XBox = GamepadXbox,
	PlayStation = GamepadDualShock,
	DualShock4 = GamepadDualShock,
	SteamController = GamepadSteam,
	Generic = GamepadUnknown,
}
