/// <summary>
/// Input zones of a race scene. Starts in the RaceMain zone, whose race main zone (it handles the
/// master menu itself) is exposed to the pets and slot controllers that add handlers and
/// backlights to it.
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
}
