/*
 * Brush tool that gets its shared holder from the dispatcher during Init and forwards every Use to
 * it, always reporting success.
 */
using UnityEngine;

public class BrushModificator : BaseModificator
{
    private BrushModificatorHolder _holder;

    public override ModificatorName type => ModificatorName.Brush;

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        // The cast expects the dispatcher to return a BrushModificatorHolder for the Brush type.
        _holder = (BrushModificatorHolder) dispatcher.GetOrCreate(type, transform);
    }

    public override bool Use()
    {
        _holder.Use();
        InformOnAnyUse();
        return true;
    }
}
