/// <summary>
/// The backpack as its tabs see it.
/// </summary>
public partial interface IItemInventory
{
	void OpenTab(InventoryTabBase tab);

	void OpenNextTab();

	bool Close(bool openBag = true);
}
