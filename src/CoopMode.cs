/// <summary>
/// Whether the game runs for one player or two.
/// </summary>
public enum CoopMode
{
	None,
	Off,
	Single,
	Coop,
}
