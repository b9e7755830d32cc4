using DALRITRO.Utilities;

/// <summary>
/// Input zones of a race scene. Starts in the RaceMain zone, whose race main zone (it handles the
/// master menu itself) is exposed to the pets and slot controllers that add handlers and
/// backlights to it. While the backpack is open its tabs' zones (and its travel book's) take the
/// input, as the landing's do.
/// </summary>
public class RaceZoneManager : InputZoneManager
{
	private RaceMainZone _mainZone;
	private InventoryTabZones _inventoryTabZones;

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

	private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
	{
		switch(masterMenuState)
		{
			case MasterMenuState.Open:
				Disable();
				break;

			case MasterMenuState.Closed:
				// Input is enabled again at frame end, so the press that closed the menu is not
				// also read by the zone.
				StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
				break;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RaceInventory.onStateChanged += OnInventoryStateChanged;
		MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
		_inventoryTabZones = new InventoryTabZones(this);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RaceInventory.onStateChanged -= OnInventoryStateChanged;
		if(!MasterMenu.isDestroyed) MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
		_inventoryTabZones.Unsubscribe();
	}
}
