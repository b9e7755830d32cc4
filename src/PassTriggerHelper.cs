/*
 * Sets the referenced pass state to Failure unless VehicleDamagerHelper reports protection, and
 * leaves it unchanged otherwise.
 */
using UnityEngine;
public static class PassTriggerHelper
{
    public static void SetFailureIfRequired(ref UsualObstaclePassState state)
    {
        if (!VehicleDamagerHelper.isProtected)
        {
            state = UsualObstaclePassState.Failure;
        }
    }
}
