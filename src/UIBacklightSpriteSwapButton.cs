/*
 * Button variant driven through a UIButtonStateHelper, which supplies the Button and its pressed
 * and released states. While the button is active, use presses it and use-up releases it; hiding
 * it also deselects it.
 */
using DALRITRO.Utilities;
using UnityEngine;

[RequireComponent(typeof(UIButtonStateHelper))]
public class UIBacklightSpriteSwapButton :
    UIBacklightButton
{
    private UIButtonStateHelper _stateHelper;

    protected override void Awake()
    {
        // The helper is initialized before its button is read, and that button replaces any
        // serialized _button.
        _stateHelper = GetComponent<UIButtonStateHelper>();
        _stateHelper.Init();

        _button = _stateHelper.button;

        base.Awake();
    }

    public override bool Hide()
    {
        if (base.Hide())
        {
            if (null != _stateHelper)
            {
                _stateHelper.Deselect();
            }
            return true;
        }
        return false;
    }

    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        if (isActive && inputPlayer.use)
        {
            _stateHelper.Press();
            return true;
        }
        else if (isActive && inputPlayer.useUp)
        {
            _stateHelper.Release();
            return true;
        }
        return false;
    }
}
