/// <summary>
/// Opens, for a zone manager, the zone of the inventory tab that opens, and the travel book's while
/// it is open (closed back to the art tab it is opened from): the landing's and the race's share it.
/// </summary>
public class InventoryTabZones
{
	private readonly InputZoneManager _zoneManager;

	public InventoryTabZones(InputZoneManager zoneManager)
	{
		_zoneManager = zoneManager;
		InventoryTabBase.onOpen += OnInventoryTabOpen;
		TravelBook.TravelBookController.onStateChanged += OnTravelBookStateChanged;
	}

	public void Unsubscribe()
	{
		InventoryTabBase.onOpen -= OnInventoryTabOpen;
		TravelBook.TravelBookController.onStateChanged -= OnTravelBookStateChanged;
	}

	private void OnInventoryTabOpen(InventoryTabName tabName)
	{
		switch (tabName)
		{
			case InventoryTabName.Tool: _zoneManager.OpenZone(ZoneName.InventoryToolTab); break;
			case InventoryTabName.Art: _zoneManager.OpenZone(ZoneName.InventoryArtTab); break;
		}
	}

	private void OnTravelBookStateChanged(bool open)
	{
		_zoneManager.OpenZone(open ? ZoneName.TravelBook : ZoneName.InventoryArtTab);
	}
}
