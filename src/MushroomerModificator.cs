/// <summary>
/// Triggers a mushroom effect through a dispatcher holder and forwards selection changes to it. Use
/// succeeds only while _isInUse is false, and nothing in this class sets that flag.
/// </summary>
public class MushroomerModificator : BaseModificator
{
    private MushroomerModificatorHolder _holder;

    public override ModificatorName type { get { return ModificatorName.Mushroomer; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _holder = (MushroomerModificatorHolder)dispatcher.GetOrCreate(type, transform);
    }
    public override bool Use()
    {
        bool isAvailable = !_isInUse;

        if (isAvailable)
        {
            _holder.Use();
            InformOnAnyUse();

            return true;
        }

        return isAvailable;
    }

    protected override void SelectInternal()
    {
        _holder.Select();
    }
    protected override void UnselectInternal()
    {
        _holder.Unselect();
    }
}
