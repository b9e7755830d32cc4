/// <summary>
/// Backpack tabs. The values index the inventory's tab array, so Tool stays 0.
/// </summary>
public enum InventoryTabName
{
	Tool = 0,
	Art = 1,
}
