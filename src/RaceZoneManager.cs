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

	protected override void OnEnable()
	{
		base.OnEnable();
		RaceInventory.onStateChanged += OnInventoryStateChanged;
		_inventoryTabZones = new InventoryTabZones(this);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		RaceInventory.onStateChanged -= OnInventoryStateChanged;
		_inventoryTabZones.Unsubscribe();
	}
}
