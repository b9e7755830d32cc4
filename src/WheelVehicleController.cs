/*
 * Both crash paths detach the wheels; only HandleCrash, and only while enabled, goes on to
 * CrashInternal.
 */
using UnityEngine;

public class WheelVehicleController : BaseWheelVehicleController
{
    protected override void HandleCrash()
    {
        if (enabled)
        {
            base.HandleCrash();
            DetachWheels();
            CrashInternal();
        }
    }

    protected override void HandleCrash_Alive()
    {
        base.HandleCrash_Alive();
        DetachWheels();
    }
}
