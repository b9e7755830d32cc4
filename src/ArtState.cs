/// <summary>
/// An art is locked until found, new until first seen in the inventory, then unlocked.
/// </summary>
public enum ArtState
{
	Locked,
	New,
	Unlocked,
}
