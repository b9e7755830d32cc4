/// <summary>
/// Whether the second player may join: co-op is locked until the story unlocks it. Stored in the
/// save slot.
/// </summary>
public enum CoopAccess
{
	Locked,
	Unlocked,
}
