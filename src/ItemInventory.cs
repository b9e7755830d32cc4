/*
 * Drives an inventory made of a bag and an openable body that holds tabs, and switches it between
 * the closed, open and hidden states. Open and Close toggle the body and bag animations, the
 * eclipse fade, the bag backlight and the sounds, and forward lifecycle calls to every tab. While
 * an art or the travel book is showing, the body is collapsed instantly and restored afterwards;
 * using an art closes the inventory. An animator behaviour calls back to OnBodyClosed, which sends
 * the after-close or hidden tab hooks.
 */
using UnityEngine;
using DALRITRO.Utilities;

public abstract class ItemInventory<T> : InventoryBase<T>, IItemInventory
    where T : ItemInventory<T>
{
    /// <summary>
    /// Hidden means the inventory is still open but its body is collapsed behind an art or the
    /// travel book.
    /// </summary>
    protected enum State
    {
        Closed,
        Open,
        Hidden,
    }

    [Header("ItemInventory")]
    [SerializeField]
    protected InventoryNote _note = default;

    [SerializeField]
    protected InventoryAudios _audios = default;

    [SerializeField]
    protected UIEclipse _eclipse = default;

    [SerializeField]
    protected InventoryTabBase[] _tabs = default;

    /// <summary>
    /// _isOpen tracks whether the inventory is logically open, while _state tracks what the body
    /// shows. Hidden keeps _isOpen true.
    /// </summary>
    protected bool _isOpen = false;
    protected State _state = State.Closed;
    protected InventoryTabBase _openedTab = default;

    private const float kEclipseOnAlpha = 0.5f;
    private const float kEclipseOffAlpha = 0.0f;
    private const float kEclipseDuration = 0.3f;

    private const InventoryTabName kDefaultTabName = InventoryTabName.Tool;

    public static event System.Action<bool> onStateChanged;

    protected bool isAccessible
    {
        get
        {
            return _bagBacklight.isAccessible;
        }
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();
        Unsubscribe();
    }

    public override void Init(InputZoneManager zoneManager)
    {
        base.Init(zoneManager);
        _eclipse.Init();
        CaptureDefaultTab();
        InitTabs();
        InitBodyCloseStateMachineBehaviour();
        Unlock();
        Subscribe();
    }

    private void InitBodyCloseStateMachineBehaviour()
    {
        var animator = _inventoryAnimator;
        var behaviour = animator.GetBehaviour<InventoryCloseStateEnterAnimatorBehaviour>();
        behaviour.Init(OnBodyClosed);
    }

    private void OnBodyClosed()
    {
        // Open has no case here. The callback acts only on Hidden, sending the hidden hook, or on
        // Closed, sending the after-close hook.
        switch (_state)
        {
            case State.Hidden:
                NotifyTabsOnBodyHidden();
                break;
            case State.Closed:
                NotifyTabsOnAfterBodyClose();
                break;
        }
    }

    private void NotifyTabsOnBodyOpen()
    {
        for (int i = 0, count = _tabs.Length; i < count; i++)
        {
            _tabs[i].OnInventoryOpen();
        }
    }

    private void NotifyTabsOnBeforeBodyClose()
    {
        for (int i = 0, count = _tabs.Length; i < count; i++)
        {
            _tabs[i].OnBeforeInventoryClose();
        }
    }

    private void NotifyTabsOnAfterBodyClose()
    {
        for (int i = 0, count = _tabs.Length; i < count; i++)
        {
            _tabs[i].OnAfterInventoryClose();
        }
    }

    private void NotifyTabsOnBodyHidden()
    {
        for (int i = 0, count = _tabs.Length; i < count; i++)
        {
            _tabs[i].OnInventoryHidden();
        }
    }

    private void CaptureDefaultTab()
    {
        // The first tab becomes the current tab without being opened, so its Close call on the
        // first switch returns early.
        _openedTab = _tabs[0];
    }

    private void InitTabs()
    {
        for (int i = 0, count = _tabs.Length; i < count; i++)
        {
            _tabs[i].Init(this);
        }
    }

    public void OpenTab(InventoryTabBase tab)
    {
        OpenTabWithSound(tab);
    }

    public void OpenNextTab()
    {
        var tabName = _openedTab.tabName;
        OpenNextTabAfter(tabName);
    }

    protected void OpenNextTabAfter(InventoryTabName tabName)
    {
        int tabIndex = (int)tabName;
        int openIndex = tabIndex;
        int tabCount = _tabs.Length;

        // Walks forward cyclically until a tab opens or the loop wraps back. For example, with
        // three tabs and tab 1 current it tries 2, then 0, then 1, where the same-tab check fails
        // and the loop stops.
        do
        {
            openIndex++;
            openIndex %= tabCount;
        }
        while (!OpenTabWithSound(_tabs[openIndex]) && openIndex != tabIndex);
    }

    protected void OpenTab(InventoryTabName tabName, bool force)
    {
        // Tab names are cast to indexes into _tabs, so the serialized tab order has to follow the
        // InventoryTabName values.
        var tab = _tabs[(int)tabName];
        OpenTab(tab, force);
    }

    protected bool OpenTab(InventoryTabBase tab, bool force)
    {
        // Without force, selecting the current tab again is refused. A locked tab is refused
        // either way.
        if (!force && _openedTab.tabName == tab.tabName)
        {
            return false;
        }

        if (!tab.isAccessible)
        {
            return false;
        }

        _openedTab.Close();
        _openedTab = tab;
        _openedTab.Open();

        return true;
    }

    protected bool OpenTabWithSound(InventoryTabBase tab)
    {
        var isOpened = OpenTab(tab, false);
        if (isOpened)
        {
            _audios.open.Play();
            return true;
        }

        return false;
    }

    protected void LockTab(InventoryTabName tabName)
    {
        var tab = _tabs[(int)tabName];
        tab.Lock();
        // If the locked tab is showing while the inventory is open, the next accessible tab opens
        // in its place.
        if (_isOpen && _openedTab.tabName == tab.tabName)
        {
            OpenNextTab();
        }
    }

    protected void UnlockTab(InventoryTabName tabName)
    {
        var tab = _tabs[(int)tabName];
        tab.Unlock();
    }

    public override bool Open()
    {
        if (!isAccessible || _isOpen)
        {
            return false;
        }

        _isOpen = true;
        _state = State.Open;
        SetAnimatorState(AnimatorState.OpenBody);
        SetAnimatorState(AnimatorState.CloseBag);
        _eclipse.To(kEclipseOnAlpha).During(kEclipseDuration).Fade();
        _bagBacklight.Lock();
        _audios.open.Play();
        onStateChanged.InvokeSafe(true);
        NotifyTabsOnBodyOpen();
        // Force lets the default tab be closed and reopened even when it is already the current
        // tab.
        OpenTab(kDefaultTabName, true);

        return true;
    }

    public override bool Close(bool openBag = true)
    {
        if (!_isOpen)
        {
            return false;
        }

        _isOpen = false;

        // From Open, the tabs get the before-close hook and the body plays its closing animation,
        // and after-close comes from the animator callback. From Hidden, the body is already
        // collapsed, so after-close is sent directly.
        switch (_state)
        {
            case State.Open:
                NotifyTabsOnBeforeBodyClose();
                SetAnimatorState(AnimatorState.CloseBody);
                break;
            case State.Hidden:
                NotifyTabsOnAfterBodyClose();
                break;
        }

        _state = State.Closed;

        if (openBag)
        {
            SetAnimatorState(AnimatorState.OpenBag);
        }

        _eclipse.To(kEclipseOffAlpha).During(kEclipseDuration).Fade();
        _bagBacklight.Unlock();
        _audios.close.Play();
        onStateChanged.InvokeSafe(false);

        return true;
    }

    protected virtual void OpenBag()
    {
        _bagBacklight.Unlock();
        SetAnimatorState(AnimatorState.OpenBag);
    }

    private void CloseBodyOnArtUse()
    {
        if (!_isOpen)
        {
            return;
        }

        // This runs when an art closes after being used, and the body was collapsed instantly when
        // the art opened. No closing animation or before-close hook runs here; the bag is reopened
        // and after-close is sent directly.
        _isOpen = false;
        _state = State.Closed;
        _eclipse.To(kEclipseOffAlpha).During(kEclipseDuration).Fade();
        _audios.close.Play();
        OpenBag();
        NotifyTabsOnAfterBodyClose();
        onStateChanged.InvokeSafe(false);
    }

    private void ShowBodyOnSubWindowClose()
    {
        // Opening or closing a sub-window while the inventory is closed leaves the body untouched.
        if (!_isOpen)
        {
            return;
        }

        _state = State.Open;
        // The body snaps back open with no animation and the tabs receive the open hook again, so
        // they refresh as on a normal open.
        SetAnimatorState(AnimatorState.OpenBodyInstant);
        NotifyTabsOnBodyOpen();
    }

    private void HideBodyOnSubWindowOpen()
    {
        if (!_isOpen)
        {
            return;
        }

        _state = State.Hidden;
        SetAnimatorState(AnimatorState.CloseBodyInstant);
    }

    private void OnArtOpen(Art art)
    {
        HideBodyOnSubWindowOpen();
    }

    private void OnArtClosed(Art art, bool used)
    {
        if (used)
        {
            CloseBodyOnArtUse();
        }
        else
        {
            ShowBodyOnSubWindowClose();
        }
    }

    private void OnTravelBookStateChanged(bool open)
    {
        if (open)
        {
            HideBodyOnSubWindowOpen();
        }
        else
        {
            ShowBodyOnSubWindowClose();
        }
    }

    protected virtual void Subscribe()
    {
        Art.onOpen += OnArtOpen;
        Art.onClosed += OnArtClosed;
        TravelBook.TravelBookController.onStateChanged += OnTravelBookStateChanged;
    }

    protected virtual void Unsubscribe()
    {
        Art.onOpen -= OnArtOpen;
        Art.onClosed -= OnArtClosed;
        TravelBook.TravelBookController.onStateChanged -= OnTravelBookStateChanged;
    }
}
