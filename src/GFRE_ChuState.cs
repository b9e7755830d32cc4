/// <summary>
/// What Chu does beside the xylophone: stands idle or dances while the music plays.
/// </summary>
public enum GFRE_ChuState
{
	Idle,
	Dance,
}
