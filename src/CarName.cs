/// <summary>
/// Cars the player can drive; Handicraft is the default one.
/// </summary>
public enum CarName
{
	Handicraft,
	Ghost,
	Tutorial,
}
