/*
 * UI button for the slam modificator that alternates between Up and Down states, swapping its
 * normal and down icons on each press.
 */
using BitStrap;
using UnityEngine;
using UnityEngine.UI;

public class UISlamModificatorController : BaseUIModificatorController
{
    [SerializeField] private Image _iconDown;
    [SerializeField, HideInInspector]
    private SlamModificator _slamModificator;
    private SlamModificator.State _state;

    /// <summary>
    /// While Down, the button is always available; in other states the base rule applies.
    /// </summary>
    public override bool isAvailable
    {
        get
        {
            switch (_state)
            {
                case SlamModificator.State.Down:
                    return true;
                default:
                    return base.isAvailable;
            }
        }
    }

    public override ModificatorName name
    {
        get
        {
            return ModificatorName.Slam;
        }
    }

    public override void Init(BaseModificator modificator)
    {
        base.Init(modificator);
        _slamModificator = (SlamModificator)modificator;
        _iconDown.enabled = false;
    }

    /// <summary>
    /// Passes the state from before the press to the modificator, then flips state and icons
    /// whatever the result.
    /// </summary>
    public override bool Use()
    {
        bool result = _slamModificator.Use(_state);
        UpdateState();
        return result;
    }

    /// <summary>
    /// Any state other than Up or Down is left unchanged.
    /// </summary>
    private void UpdateState()
    {
        switch (_state)
        {
            case SlamModificator.State.Up:
                _state = SlamModificator.State.Down;
                _icon.enabled = false;
                _iconDown.enabled = true;
                break;
            case SlamModificator.State.Down:
                _state = SlamModificator.State.Up;
                _icon.enabled = true;
                _iconDown.enabled = false;
                break;
        }
    }
}
