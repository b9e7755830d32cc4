/*
 * Base for a selectable UI element that lights a backlight sprite and a tip and reports pointer
 * enter and exit. Show and Hide act only while accessible and toggle _isShown. Lock hides the
 * element and then clears accessibility; Unlock restores it and shows the element again if it is
 * current. Pointer events raise the static ID events and the instance events, then pass up from
 * the parent object so enclosing handlers still see them. While the pointer is over the element, a
 * coroutine raises enter again on each frame the pointer moves and the element is inactive.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using UnityObject = UnityEngine.Object;
using UObject = UnityEngine.Object;

public abstract class BaseBacklight :
    MonoBehaviour, IBacklight,
    IPointerEnterHandler, IPointerExitHandler,
    IPointerDownHandler, IPointerUpHandler
{
    [FormerlySerializedAs("route")]
    [SerializeField]
    private BacklightRoute _route;
    [FormerlySerializedAs("tip")]
    [SerializeField]
    [Optional]
    private BaseTip _tip;
    [FormerlySerializedAs("backlight")]
    [SerializeField]
    [Optional]
    private BacklightSprite _backlight;
    [SerializeField]
    private bool _ignoreAutoMove;

    /// <summary>
    /// Static, so one subscriber hears every backlight; the argument is the instance ID exposed by
    /// id.
    /// </summary>
    public static event Action<int> onEnterID, onExitID;
    public event Action onEnter, onExit;
    public event Action onShow, onHide;
    public event Action onLock, onUnlock;

    protected bool _isShown;
    protected bool _isPointerEnter;

    public virtual bool isActive
    {
        get
        {
            // When a backlight sprite is assigned, its own state decides; without one, the element
            // is active only while current and its GameObject is active.
            return _backlight ? _backlight.isActive :
                       _isCurrent && gameObject.activeSelf;
        }
    }
    public int id { get { return GetInstanceID(); } }
    public BacklightRoute route { get { return _route; } }
    public bool isPointerEnter { get { return _isPointerEnter; } }
    public abstract bool isAccessible { get; protected set; }
    public bool ignoreAutoMove
    {
        get
        {
            return _ignoreAutoMove;
        }
        set
        {
            _ignoreAutoMove = value;
        }
    }

    private bool _isCurrent;
    public bool isCurrent
    {
        get { return _isCurrent; }
        set
        {
            _isCurrent = value;
        }
    }

    protected GameObject _parent;
    /// <summary>
    /// One iterator is created and reused: pointer enter starts it and exit stops it, so no new
    /// coroutine is built per hover.
    /// </summary>
    private IEnumerator _pointerMoveCoroutine;

    public abstract bool UpdateInput(InputPlayer inputPlayer);

    protected virtual void Awake()
    {
        CaptureParent();
        CaptureMoveCoroutine();
    }

    protected virtual void OnDisable()
    {
        // Resets the flag so a disabled element does not keep reporting the pointer over it.
        _isPointerEnter = false;
    }

    /// <summary>
    /// Repeats Awake's captures behind their null checks, so Init works the same before or after
    /// Awake; it also enables the tip.
    /// </summary>
    public virtual void Init()
    {
        CaptureParent();
        CaptureMoveCoroutine();
        EnableTip();
    }

    private void CaptureParent()
    {
        if (null == _parent)
        {
            // Requires a parent transform; pointer events are forwarded up from that parent.
            _parent = transform.parent.gameObject;
        }
    }

    private void CaptureMoveCoroutine()
    {
        if (_pointerMoveCoroutine == null)
        {
            _pointerMoveCoroutine = CheckPointerMovementCoroutine();
        }
    }

    public virtual bool Show()
    {
        // Returns false with no side effects when locked or already shown, so onShow fires once
        // per show.
        if (!isAccessible || _isShown) { return false; }

        _isShown = true;
        ShowBacklight();
        SetTipActive();
        RaiseOnShowEvent();
        return true;
    }

    public virtual bool Hide()
    {
        if (!isAccessible || !_isShown) { return false; }

        _isShown = false;
        HideBacklight();
        SetTipPassive();
        RaiseOnHideEvent();
        return true;
    }

    public void Lock()
    {
        if (!isAccessible) { return; }

        // The tip is disabled and the element hidden while it is still accessible, because Hide
        // returns early once isAccessible is false.
        DisableTip();
        Hide();
        isAccessible = false;
        RaiseOnLockEvent();
    }

    public void Unlock()
    {
        if (isAccessible) { return; }

        // Accessibility is set first so the Show below passes its check; only the current element
        // is shown again.
        isAccessible = true;
        EnableTip();
        RaiseOnUnlockEvent();
        if (_isCurrent)
        {
            Show();
        }
    }

    public virtual void ShowBacklight()
    {
        if (null != _backlight)
        {
            _backlight.SetActive(true);
        }
    }

    public virtual void HideBacklight()
    {
        if (null != _backlight)
        {
            _backlight.SetActive(false);
        }
    }

    private void ShowTip()
    {
        if (null != _tip)
        {
            _tip.SetActive();
        }
    }

    private void HideTip()
    {
        if (null != _tip)
        {
            _tip.SetPassive();
        }
    }

    public virtual void EnableTip()
    {
        if (null != _tip)
        {
            _tip.Enable(true);
        }
    }

    public virtual void DisableTip()
    {
        if (null != _tip)
        {
            _tip.Enable(false);
        }
    }

    public void SetTipActive()
    {
        if (null != _tip)
        {
            _tip.SetActive();
        }
    }

    public void SetTipPassive()
    {
        if (null != _tip)
        {
            _tip.SetPassive();
        }
    }

    public virtual void UpdateInputType(InputType inputType)
    {
        if (null != _tip)
        {
            _tip.UpdateInputType(inputType);
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        _isPointerEnter = true;
        StartCoroutine(_pointerMoveCoroutine);
        if (!isAccessible) { return; }
        // Unless _ignoreAutoMove is set, enter events need a moving pointer, so an element that
        // slides under a still pointer raises nothing.
        if (!_ignoreAutoMove && !eventData.IsPointerMoving()) { return; }

        RaiseOnEnterEvents();

        // Passed on from the parent so a container also gets the enter; ExecuteHierarchy stops at
        // the first object that handles it.
        ExecuteEvents.ExecuteHierarchy(_parent,
                                       eventData,
                                       ExecuteEvents.pointerEnterHandler);

    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        _isPointerEnter = false;
        StopCoroutine(_pointerMoveCoroutine);
        // Exit is filtered by motion like enter but skips the accessibility check, so locked
        // elements still report exits.
        if (!eventData.IsPointerMoving()) { return; }

        RaiseOnExitEvents();

        ExecuteEvents.ExecuteHierarchy(_parent,
                                       eventData,
                                       ExecuteEvents.pointerExitHandler);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // A left press on an inactive element raises enter, so a click can select it; presses from
        // every button are still passed up.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (!isActive)
            {
                RaiseOnEnterEvents();
            }
        }

        ExecuteEvents.ExecuteHierarchy(_parent,
                                       eventData,
                                       ExecuteEvents.pointerDownHandler);
    }
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        ExecuteEvents.ExecuteHierarchy(_parent,
                                       eventData,
                                       ExecuteEvents.pointerUpHandler);
    }

    private IEnumerator CheckPointerMovementCoroutine()
    {
        InputPlayer player =
            InputManager.I.primaryPlayer;
        while (true)
        {
            // Waits a frame, then raises enter on every frame the pointer moves while the element
            // is inactive, which catches a pointer that rested on it first.
            yield return null;
            if (!isActive)
            {
                if (player.pointerDeltaScreenPosition.sqrMagnitude > 0)
                {
                    RaiseOnEnterEvents();
                }
            }
        }
    }

    private void RaiseOnEnterEvents()
    {
        DelegateUtility.InvokeSafe(onEnterID, id);
        DelegateUtility.InvokeSafe(onEnter);
    }

    private void RaiseOnExitEvents()
    {
        DelegateUtility.InvokeSafe(onExitID, id);
        DelegateUtility.InvokeSafe(onExit);
    }

    private void RaiseOnShowEvent()
    {
        if (!ApplicationUtility.isMobile)
            DelegateUtility.InvokeSafe(onShow);
    }

    private void RaiseOnHideEvent()
    {
        if (!ApplicationUtility.isMobile)
            DelegateUtility.InvokeSafe(onHide);
    }

    private void RaiseOnLockEvent()
    {
        DelegateUtility.InvokeSafe(onLock);
    }

    private void RaiseOnUnlockEvent()
    {
        DelegateUtility.InvokeSafe(onUnlock);
    }

    /// <summary>
    /// Lets a backlight be tested as a bool; the comparison uses Unity's Object equality, so a
    /// destroyed component converts to false.
    /// </summary>
    public static implicit operator bool(BaseBacklight backlight)
    {
        return null != backlight;
    }
}
