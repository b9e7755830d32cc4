/*
 * Base for a two-button popup whose texts come from three localization keys and whose visibility
 * is driven through a CanvasGroup. Subclasses supply the left and right handlers, which Init
 * attaches to the buttons; the Open overloads that take callbacks replace those listeners instead.
 * Opening and closing toggle alpha, interactivity and raycasts together, keep the optional input
 * zone in step with whether the buttons are shown, and raise the shared static onStateChanged
 * event. Until Init runs, the abstract handlers are not attached to the buttons.
 */
using Localization;
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class BaseChoicePopup : MonoBehaviour
{
    [SerializeField] protected Localizable _messageLocalizable = default;
    [SerializeField] protected Localizable _leftBtnLocalizable = default;
    [SerializeField] protected Localizable _rightBtnLocalizable = default;
    [SerializeField] protected GameObject _buttonsRoot = default;
    [SerializeField] protected Button _leftButton = default;
    [SerializeField] protected Button _rightButton = default;
    [SerializeField] protected InputZone _inputZone = default;
    [SerializeField] protected CanvasGroup _canvasGroup = default;
    [SerializeField] protected RectTransform _rectTransform = default;
    /// <summary>
    /// Whether the button row is shown; set it through buttonState so the buttons root and the
    /// input zone are updated together.
    /// </summary>
    protected bool _buttonState = false;

    /// <summary>
    /// Static, so every popup raises it: true after any popup opens, false after any closes.
    /// </summary>
    public static event Action<bool> onStateChanged = default;

    protected abstract void OnLeftButtonPress();
    protected abstract void OnRightButtonPress();

    public bool buttonState
    {
        get => _buttonState;
        set
        {
            // Assigning the current value does nothing, so nothing is re-applied; e.g. setting
            // true while already true skips SetButtonsState.
            if (value != _buttonState)
            {
                _buttonState = value;
                SetButtonsState(_buttonState);
            }
        }
    }

    public RectTransform rectTransform => _rectTransform;
    public InputZone inputZone => _inputZone;
    public Localizable leftButton => _leftBtnLocalizable;
    public Localizable rightButton => _rightBtnLocalizable;
    public Localizable message => _messageLocalizable;

    public virtual void Init()
    {
        _leftButton.onClick.AddListener(OnLeftButtonPress);
        _rightButton.onClick.AddListener(OnRightButtonPress);
    }

    /// <summary>
    /// Attaches the button handlers first, then loads the three texts from the container.
    /// </summary>
    public virtual void Init(ChoisePopupContainer container)
    {
        Init();
        RefreshLocalizableKeys(container);
    }

    protected virtual void RefreshLocalizableKeys(ChoisePopupContainer container)
    {
        _messageLocalizable.Refresh(container.messageKey);
        _leftBtnLocalizable.Refresh(container.leftButtonKey);
        _rightBtnLocalizable.Refresh(container.rightButtonKey);

        // Rebuilds the layout right away so sizes follow the new texts at once instead of on the
        // next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_rectTransform);
    }

    public virtual void Open()
    {
        Open(false);
    }

    public virtual void Open(bool forceButtons)
    {
        // Forcing shows the buttons through the setter; otherwise the input zone is only unlocked
        // or locked to match the kept button state, and the buttons root is left as it is.
        if (forceButtons)
        {
            buttonState = true;
        }
        else
        {
            SetInputZoneState(_buttonState);
        }

        SetState(true);

        DelegateUtility.InvokeSafe(onStateChanged, true);
    }

    public virtual void Open(ChoisePopupContainer container, bool forceButtons = false)
    {
        RefreshLocalizableKeys(container);
        Open(forceButtons);
    }

    /// <summary>
    /// Listeners are replaced before the texts are refreshed, and the popup then opens with buttons
    /// forced on.
    /// </summary>
    public virtual void Open(ChoisePopupContainer container, UnityAction onLeftButtonPress, UnityAction onRightButtonPress)
    {
        RefreshButtonsListeners(onLeftButtonPress, onRightButtonPress);
        RefreshLocalizableKeys(container);
        Open(true);
    }

    public virtual void Open(UnityAction onLeftButtonPress, UnityAction onRightButtonPress)
    {
        RefreshButtonsListeners(onLeftButtonPress, onRightButtonPress);
        Open(true);
    }

    public virtual void Close()
    {
        SetState(false);

        // Closing locks the input zone but leaves _buttonState and the buttons root unchanged, so
        // a later Open(false) restores the zone from the kept state.
        SetInputZoneState(false);

        DelegateUtility.InvokeSafe(onStateChanged, false);
    }

    protected virtual void RefreshButtonsListeners(UnityAction onLeftButtonPress, UnityAction onRightButtonPress)
    {
        // Left button listener
        if (onLeftButtonPress != null)
        {
            // A null callback keeps that button's current listeners; a non-null one removes every
            // runtime listener, including the handler Init added.
            _leftButton.onClick.RemoveAllListeners();
            _leftButton.onClick.AddListener(onLeftButtonPress);
        }

        // Right button listener
        if (onRightButtonPress != null)
        {
            _rightButton.onClick.RemoveAllListeners();
            _rightButton.onClick.AddListener(onRightButtonPress);
        }
    }

    protected virtual void SetState(bool isOpen)
    {
        // All three change together: a hidden popup is transparent and also ignores clicks and
        // raycasts.
        _canvasGroup.alpha = isOpen ? 1 : 0;
        _canvasGroup.interactable = isOpen;
        _canvasGroup.blocksRaycasts = isOpen;
    }

    protected void SetButtonsState(bool state)
    {
        _buttonsRoot.SetActive(state);
        SetInputZoneState(state);
    }

    protected void SetInputZoneState(bool state)
    {
        // The input zone is optional; with none assigned, button state changes only affect
        // visuals.
        if (null != _inputZone)
        {
            _inputZone.isUnlocked = state;
        }
    }
}
