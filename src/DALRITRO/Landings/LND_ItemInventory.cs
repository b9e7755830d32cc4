namespace DALRITRO.Landings
{
	/// <summary>
	/// The item inventory (backpack) of the landing scenes: the common item inventory, as its own
	/// per-scene singleton.
	/// </summary>
	public class LND_ItemInventory : ItemInventory<LND_ItemInventory>
	{
	}
}
