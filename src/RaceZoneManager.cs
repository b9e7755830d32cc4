/// <summary>
/// Input zones of a race scene. Starts in the RaceMain zone, whose race main zone (it handles the
/// master menu itself) is exposed to the pets and slot controllers that add handlers and
/// backlights to it. While the backpack is open its tabs' zones (and its travel book's) take the
/// input, as the landing's do.
/// </summary>
public class RaceZoneManager : InputZoneManager
{
	private RaceMainZone _mainZone;

	public RaceMainZone mainZone
	{
		get { return _mainZone; }
	}

	public override void Init()
	{
		base.Init();

		SetCurrentZone(ZoneName.RaceMain);
		_mainZone = this[ZoneName.RaceMain] as RaceMainZone;
	}

	private void OnInventoryStateChanged(bool open)
	{
		if (!open)
		{
			OpenZone(ZoneName.RaceMain);
		}
	}

	private void OnInventoryTabOpen(InventoryTabName tabName)
	{
		switch (tabName)
		{
			case InventoryTabName.Tool: OpenZone(ZoneName.InventoryToolTab); break;
			case InventoryTabName.Art: OpenZone(ZoneName.InventoryArtTab); break;
		}
	}

	private void OnTravelBookStateChanged(bool open)
	{
		OpenZone(open ? ZoneName.TravelBook : ZoneName.InventoryArtTab);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RaceInventory.onStateChanged += OnInventoryStateChanged;
		InventoryTabBase.onOpen += OnInventoryTabOpen;
		TravelBook.TravelBookController.onStateChanged += OnTravelBookStateChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RaceInventory.onStateChanged -= OnInventoryStateChanged;
		InventoryTabBase.onOpen -= OnInventoryTabOpen;
		TravelBook.TravelBookController.onStateChanged -= OnTravelBookStateChanged;
	}
}
