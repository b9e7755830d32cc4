/// <summary>
/// Which table the master menu's table slider jumps to when the menu is shown or reset.
/// </summary>
public enum MasterMenuResetMode
{
	None = 0,
	Auto = 1,
	InGame = 2,
	JourneySelection = 3,
}
