/*
 * World input zone; each input update only runs the master-menu check for all input players.
 */
using DALRITRO.Utilities;

public class STRE_WorldZone : InputZone
{
    public override ZoneName zoneName
	{
		get { return ZoneName.World; }
	}

    public override void UpdateInput()
    {
        CheckMasterMenuForAllInputPlayers();
    }
}
