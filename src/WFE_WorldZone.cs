/// <summary>
/// An input zone named World whose update only runs the master menu check for all input players.
/// </summary>
public class WFE_WorldZone : InputZone
{
	public override ZoneName zoneName => ZoneName.World;

	public override void UpdateInput()
	{
		CheckMasterMenuForAllInputPlayers();
	}
}
