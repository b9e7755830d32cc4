/*
 * Crash only dismounts when ready, freeing the joint and restoring the collider.
 */
using UnityEngine;

public class WheelSidecarController : BaseWheelSidecarController
{
    public override void Crash()
    {
        if (isReady)
        {
            Dismount();
        }
    }
}
