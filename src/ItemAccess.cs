/// <summary>
/// How far the player has access to a shop item.
/// </summary>
public enum ItemAccess
{
	None,
	Closed,
	Locked,
	Unlocked,
	New,
	Open,
}
