/// <summary>
/// Kinds of input device a player can be using.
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

	PC,
	Touchscreen,
	Xbox,
	XBox,
	PlayStation,
	PS4,
	DualShock4,
	SteamController,
	Switch,
	Generic,
}
