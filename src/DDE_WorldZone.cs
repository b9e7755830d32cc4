/// <summary>
/// Input zone that names itself World and, on each update, only calls
/// CheckMasterMenuForAllInputPlayers.
/// </summary>
public class DDE_WorldZone : InputZone
{
    public override ZoneName zoneName
    {
        get
        {
            return ZoneName.World;
        }
    }

    public override void UpdateInput()
    {
        CheckMasterMenuForAllInputPlayers();
    }
}
