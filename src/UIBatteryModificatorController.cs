/*
 * UI button for the battery modificator that toggles on each press. Switching on shows the charge
 * icon, blocks every other slot and uses the modificator; switching off reverses both.
 */
using BitStrap;
using UnityEngine;
using UnityEngine.UI;

public class UIBatteryModificatorController : BaseUIModificatorController
{
    [SerializeField]
    private Image _chargeIcon;
    [SerializeField, HideInInspector]
    private BatteryModificator _batteryModificator;
    private bool _state = false;

    public override bool isAvailable
    {
        get { return true; }
    }

    public override ModificatorName name
    {
        get { return ModificatorName.Battery; }
    }

    public override void Init(BaseModificator modificator)
    {
        base.Init(modificator);
        _batteryModificator = (BatteryModificator)modificator;
        _chargeIcon.enabled = false;
    }

    /// <summary>
    /// The modificator is bound to this controller on every press, even outside a slot. Outside a
    /// slot the state still flips, while the icon and modificator stay untouched.
    /// </summary>
    public override bool Use()
    {
        // set state
        _state = !_state;

        _batteryModificator.AssignController(this);
        if (_slot)
        {
            _chargeIcon.enabled = _state;
            if (_state)
            {
                _slot.owner.master.BlockExcept(_slot);
                _modificator.Use();
            }
            else
            {
                _slot.owner.master.UnblockAll();
                _modificator.Unuse();
            }
        }

        // return false by contract, because we have to determine if modificator is actually used or not via modificator (not controller)
        return false;
    }

    /// <summary>
    /// Resets the toggle and lifts the block before the base refusal runs.
    /// </summary>
    public override void Refuse()
    {
        if (_slot)
        {
            // set state
            _state = false;
            _chargeIcon.enabled = false;
            _slot.owner.master.UnblockAll();
        }
        base.Refuse();
    }

    /// <summary>
    /// Lifts the block and then releases the slot. Nothing happens when the controller is not in a
    /// slot.
    /// </summary>
    public void Release()
    {
        if (_slot)
        {
            BaseModificatorSlot slot = _slot;
            slot.owner.master.UnblockAll();
            slot.Release();
        }
    }
}
