/// <summary>
/// World input zone whose UpdateInput only calls CheckMasterMenuForAllInputPlayers.
/// </summary>
public class RMF_WorldZone : InputZone
{
    public override ZoneName zoneName { get { return ZoneName.World; } }

    public override void UpdateInput()
    {
        CheckMasterMenuForAllInputPlayers();
    }
}
