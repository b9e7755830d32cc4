/// <summary>
/// The backpack as its tabs see it.
/// </summary>
public interface IItemInventory
{
	void OpenTab(InventoryTabBase tab);
}
