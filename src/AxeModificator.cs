/*
 * Axe tool that gets its shared holder from the dispatcher during Init and forwards every Use to
 * it, always reporting success.
 */
using UnityEngine;

public class AxeModificator : BaseModificator
{
    private AxeModificatorHolder _holder;

    public override ModificatorName type => ModificatorName.Axe;

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        // The cast expects the dispatcher to return an AxeModificatorHolder for the Axe type.
        _holder = (AxeModificatorHolder) dispatcher.GetOrCreate(type, transform);
    }

    public override bool Use()
    {
        _holder.Use();
        InformOnAnyUse();
        return true;
    }
}
