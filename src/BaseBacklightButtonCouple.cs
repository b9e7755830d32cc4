/*
 * Pairs two buttons under one backlight, one for each direction of an axis. Showing or hiding the
 * pair lights or dims both buttons and their tips. Its input step maps the two directions of the
 * chosen orientation to pressing the first or last button. Accessibility is a plain flag on the
 * couple, separate from the buttons' own.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BaseBacklightButtonCouple :
    BaseBacklight
{
    public enum Orientation
    {
        Horizontal,
        Vertical,
    }

    [SerializeField]
    protected Orientation _orientation;

    [SerializeField]
    protected UIBacklightButton _first;
    [FormerlySerializedAsAttribute("_second")]
    [SerializeField]
    protected UIBacklightButton _last;

    public UIBacklightButton first
    {
        get { return _first; }
    }
    public UIBacklightButton last
    {
        get { return _last; }
    }

    public Orientation orientation
    {
        get { return _orientation; }
        set { _orientation = value; }
    }

    protected bool _isAccessible = true;

    public override bool isAccessible
    {
        get { return _isAccessible; }
        protected set { _isAccessible = value; }
    }

    public override bool isActive
    {
        get
        {
            // Active whenever its GameObject is active, ignoring the current flag and any
            // backlight sprite.
            return gameObject.activeSelf;
        }
    }

    public override void ShowBacklight()
    {
        if (null != _first)
        {
            _first.ShowBacklight();
            _first.SetTipActive();
        }
        if (null != _last)
        {
            _last.ShowBacklight();
            _last.SetTipActive();
        }
    }

    public override void HideBacklight()
    {
        if (null != _first)
        {
            _first.HideBacklight();
            _first.SetTipPassive();
        }
        if (null != _last)
        {
            _last.HideBacklight();
            _last.SetTipPassive();
        }
    }

    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        switch (_orientation)
        {
            case Orientation.Horizontal:
            // Default shares the horizontal branch, so an unknown value behaves as Horizontal.
            default:
                return UpdateInputHorizontal(inputPlayer);
            case Orientation.Vertical:
                return UpdateInputVertical(inputPlayer);
        }
    }

    private bool UpdateInputHorizontal(InputPlayer inputPlayer)
    {
        // A repeat press goes to the first button for left and to the last for right; left is
        // checked first, so it wins if both repeat in one frame.
        if (inputPlayer.leftRepeat)
        {
            OnFirst();
            return true;
        }
        else if (inputPlayer.rightRepeat)
        {
            OnSecond();
            return true;
        }
        else
        {
            // With no repeat this frame, a held direction still returns true, marking the input as
            // consumed between repeats.
            return inputPlayer.leftHeld || inputPlayer.rightHeld;
        }
    }

    private bool UpdateInputVertical(InputPlayer inputPlayer)
    {
        // Down presses the first button and up the last; down is checked first.
        if (inputPlayer.downRepeat)
        {
            OnFirst();
            return true;
        }
        else if (inputPlayer.upRepeat)
        {
            OnSecond();
            return true;
        }
        else
        {
            return inputPlayer.upHeld || inputPlayer.downHeld;
        }
    }

    private void OnFirst()
    {
        // Null slots are skipped, so a couple may work with only one button.
        if (null != _first)
        {
            _first.Press();
        }
    }

    private void OnSecond()
    {
        if (null != _last)
        {
            _last.Press();
        }
    }
}
