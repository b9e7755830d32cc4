/*
 * A yoke backlight that turns held directional input into inspector events while it is active.
 * Vertical and horizontal input are handled separately, so one frame can fire one up/down event
 * and one left/right event.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class RME_BucketYokeBacklight : RME_YokeBacklight
{
    private const int kMoveLeftAction = 19;
    private const int kMoveRightAction = 20;

    [SerializeField]
    private UnityEvent _yokeUpEvent;
    [SerializeField]
    private UnityEvent _yokeDownEvent;

    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        bool isInputPerformed = false;

        if (isActive)
        {
            // Up takes priority over down when both are held; left likewise takes priority over
            // right.
            if (inputPlayer.upHeld)
            {
                _yokeUpEvent.Invoke();
                isInputPerformed = true;
            }
            else if (inputPlayer.downHeld)
            {
                _yokeDownEvent.Invoke();
                isInputPerformed = true;
            }

            if (inputPlayer.leftHeld)
            {
                _yokeLeftEvent.Invoke();
                isInputPerformed = true;
            }
            else if (inputPlayer.rightHeld)
            {
                _yokeRightEvent.Invoke();
                isInputPerformed = true;
            }
        }

        // Returns true if any event fired. RME_WorldZone then skips backlight switching for that
        // frame.
        return isInputPerformed;
    }
}
