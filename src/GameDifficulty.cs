/// <summary>
/// Difficulty of a save slot; saved by name.
/// </summary>
public enum GameDifficulty
{
	Normal,
	Hard,
}
