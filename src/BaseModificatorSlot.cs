/*
 * UI slot that holds one optional modificator controller and forwards button, backlight and co-op
 * events to it. InitInternal, called from the generic proxy's Init, caches the RectTransform,
 * rebinds the button to Use, makes the backlight ignore auto move, and subscribes to backlight
 * show/hide and co-op state changes. OnDestroy undoes those subscriptions. Several forwarding
 * calls are skipped when no controller is attached, but the backlight callbacks set the highlight
 * flag either way, and that flag later gates StartBlinking. The two generic classes let derived
 * slots see their owner as the concrete controller type C.
 */
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseModificatorSlot : MonoBehaviour
{
    [SerializeField]
    protected Button _button;

    [SerializeField]
    protected UIBacklightButton _backlight;
    
    public UIBacklightButton backlight => _backlight;
    
    public abstract BaseModificatorSlotsController owner { get; }
    
    /// <summary>
    /// Setting the flag also pushes it to the attached controller when one exists.
    /// </summary>
    public bool isBlocked
    {
        get { return _isBlocked; }
        set
        {
            _isBlocked = value;

            if (_controller)
            {
                _controller.isBlocked = _isBlocked;
            }
        }
    }
    
    public BaseUIModificatorController controller => _controller;

    protected BaseUIModificatorController _controller;

    protected RectTransform _rectTransform;

    protected Tween _shakeTween;

    protected bool _isBlocked;
    /// <summary>
    /// Set by the backlight show/hide callbacks; StartBlinking does nothing unless it is true.
    /// </summary>
    protected bool _isHighlighted;

    public abstract void Release();

    protected virtual void OnDestroy()
    {
        Unsubscribe();
    }

    protected abstract Tween ShakeInternal();

    public void SwitchCoopFrame()
    {
        if (null != _controller)
        {
            _controller.SwitchCoopFrame();
        }
    }
    
    public void StartBlinking(bool isIndependentUpdate)
    {
        if (_isHighlighted && null != _controller)
        {
            _controller.StartBlinking(isIndependentUpdate);
        }
    }
    
    public void StopBlinking()
    {
        if (null != _controller)
        {
            _controller.StopBlinking();
        }
    }
    
    /// <summary>
    /// Requires an attached controller; hides the backlight before refusing.
    /// </summary>
    public void RefuseController()
    {
        _backlight.Hide();
        _controller.Refuse();
    }
    
    public void Shake()
    {
        if (null == _controller) return;
        
        // Finishes any running shake before starting a new one, so two shake tweens never overlap.
        _shakeTween.CompleteSafe();
        _shakeTween = ShakeInternal();
    }
    
    protected virtual void InitInternal()
    {
        InitRectTransform();
        InitButton();
        InitBacklight();

        Subscribe();

        gameObject.AssureAwake();
    }

    protected virtual void FinishTweens()
    {
        _shakeTween.CompleteSafe();
    }
    
    protected void Select()
    {
        _controller.Select();
    }

    protected void Unselect()
    {
        _controller.Unselect();
    }
    
    private void InitRectTransform() => _rectTransform = transform as RectTransform;
    
    private void InitButton()
    {
        var buttonClickedEvent = _button.onClick;
        // Clearing the listeners first keeps repeated initialisation from stacking several Use
        // handlers on the same click.
        buttonClickedEvent.RemoveAllListeners();
        buttonClickedEvent.AddListener(Use);

        _button.interactable = true;
    }

    private void InitBacklight()
    {
        _backlight.ignoreAutoMove = true;
    }
    
    protected abstract void Use();

    private void OnBacklightShown()
    {
        if (null != _controller)
        {
            _controller.ShowActiveFrame();
            Select();
        }

        _isHighlighted = true;
    }
    
    private void OnBacklightHidden()
    {
        if (null != _controller)
        {
            _controller.HideActiveFrame();
            Unselect();
        }

        _isHighlighted = false;
    }
    
    private void Subscribe()
    {
        _backlight.onShow += OnBacklightShown;
        _backlight.onHide += OnBacklightHidden;
        
        CoopManager.I.onStateChanged += OnCoopStateChanged;
    }

    private void Unsubscribe()
    {
        _backlight.onShow -= OnBacklightShown;
        _backlight.onHide -= OnBacklightHidden;
        
        // Skips the co-op unsubscribe once CoopManager reports being destroyed, so its instance is
        // not accessed then.
        if (!CoopManager.isDestroyed)
        {
            CoopManager.I.onStateChanged -= OnCoopStateChanged;
        }
    }

    private void OnCoopStateChanged(CoopState state)
    {
        SwitchCoopFrame();
    }
}

public abstract class BaseModificatorSlotProxy<C, S> : BaseModificatorSlot
    where C : BaseModificatorSlotsController<S, C>
    where S : BaseModificatorSlot<C, S>
{
    public override BaseModificatorSlotsController owner => _owner;
    protected C _owner;
    
    public void Init(C owner)
    {
        _owner = owner;
        InitInternal();
    }
    
    /// <summary>
    /// True only while the owner's vehicle state is Normal or Crashed_Alive.
    /// </summary>
    private bool isModificatorUsable
    {
        get
        {
            var vehicle = _owner.controller.vehicle;
            var vehicleState = vehicle.state;
            
            if (VehicleState.Normal == vehicleState ||
                VehicleState.Crashed_Alive == vehicleState)
            {
                return true;
            }

            return false;
        }
    }
}

public abstract class BaseModificatorSlot<C, S> : BaseModificatorSlotProxy<C, S>
    where C : BaseModificatorSlotsController<S, C>
    where S : BaseModificatorSlot<C, S>
{
    /// <summary>
    /// Hides the base owner property with the concrete C type, backed by the same field.
    /// </summary>
    public new C owner => _owner;
}
