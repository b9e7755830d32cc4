/*
 * Bat tool that gets its shared holder from the dispatcher during Init and forwards every Use to
 * it, always reporting success.
 */
using UnityEngine;

public class BatModificator : BaseModificator
{
    private BatModificatorHolder _holder;

    public override ModificatorName type => ModificatorName.Bat;

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        // The cast expects the dispatcher to return a BatModificatorHolder for the Bat type.
        _holder = (BatModificatorHolder) dispatcher.GetOrCreate(type, transform);
    }

    public override bool Use()
    {
        _holder.Use();
        InformOnAnyUse();
        return true;
    }
}
