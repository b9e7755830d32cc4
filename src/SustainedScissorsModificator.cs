/// <summary>
/// Starts a sustained scissors effect through a dispatcher holder. Use never refuses, so each call
/// starts the holder, reports the use and returns true.
/// </summary>
public class SustainedScissorsModificator : BaseModificator
{
    private SustainedScissorsModificatorHolder _holder;

    public override ModificatorName type { get { return ModificatorName.SustainedScissors; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _holder = (SustainedScissorsModificatorHolder)dispatcher.GetOrCreate(type, transform);
    }
    public override bool Use()
    {
        _holder.Use();
        InformOnAnyUse();
        return true;
    }
}
