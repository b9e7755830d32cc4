/// <summary>
/// Drops gifts through a holder that is fetched or created and then initialized once in Init. Use
/// has no availability check, so every call starts the holder, reports the use and returns true.
/// </summary>
public class GiftModificator : BaseModificator
{
    private GiftModificatorHolder _holder;
    private GiftModificatorBucket _bucket;

    public override ModificatorName type { get { return ModificatorName.Gift; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _holder = (GiftModificatorHolder)dispatcher.GetOrCreate(type, transform);
        _holder.Init();
    }
    public override bool Use()
    {
        _holder.Use();

        InformOnAnyUse();

        return true;
    }
}
