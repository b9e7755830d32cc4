/// <summary>
/// The backpack's input zone manager, which the tabs hand to the views they create (a core type,
/// so this half builds with the core).
/// </summary>
public partial interface IItemInventory
{
	InputZoneManager zoneManager { get; }
}
