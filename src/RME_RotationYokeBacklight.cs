/*
 * A yoke backlight that, while active, maps up to the left event and down to the right event. It
 * fires at most one per frame, with up winning if both are present, and returns whether it fired.
 */
using UnityEngine;
using UnityEngine.Events;

public class RME_RotationYokeBacklight : RME_YokeBacklight
{
    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        if (isActive)
        {
            if (inputPlayer.up)
            {
                _yokeLeftEvent.Invoke();
                return true;
            }
            else if (inputPlayer.down)
            {
                _yokeRightEvent.Invoke();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
