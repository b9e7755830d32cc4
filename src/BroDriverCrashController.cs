/*
 * Bro's crash. A driver that is active in the hierarchy and not Unavailable is thrown through the
 * shared throw and slide path. Otherwise it is simply marked Grounded and moved under the vehicle
 * root, keeping its world pose.
 */
using UnityEngine;

public class BroDriverCrashController : BaseDriverCrashController
{
    public override void Crash()
    {
        var isUnavailable = _state == DriverState.Unavailable;
        var ownerActiveInHierarchy = _owner.gameObject.activeInHierarchy;

        switch (!isUnavailable && ownerActiveInHierarchy)
        {
            case true:
                ThrowDriver();
                break;

            case false:
                _state = DriverState.Grounded;
                DetachDriver();
                break;
        }
    }

    private void DetachDriver()
    {
        var vehicle = _owner.vehicle;
        var rootParent = vehicle.root;

        _owner.transform.SetParent(rootParent, true);
    }
}
