/*
 * Abstract vehicle base whose driver crash throw uses UsualDriverCrashThrowController.
 */
using SC.VFX;
using UnityEngine;

public abstract class HoverVehicleController : BaseVehicleController
{
    public override BaseDriverCrashThrowController InstantiateDriverCrashThrowController(GameObject target)
    {
        return target.AddComponent<UsualDriverCrashThrowController>();
    }
}
