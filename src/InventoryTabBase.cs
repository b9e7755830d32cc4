/*
 * Base for inventory tabs, tracking whether a tab is opened and whether it can be opened. Open and
 * Close update the toggle and badge, call the subclass hooks and show or hide the canvas group,
 * while Lock and Unlock gate Open. The inventory calls the On… hooks around its own open, close
 * and hide, and every tab shares the static events.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

public abstract class InventoryTabBase : MonoBehaviour
{
    [SerializeField]
    protected CanvasGroup _canvasGroup = default;

    [SerializeField]
    protected InventoryTabButtonToggle _toggle = default;

    [SerializeField]
    protected Badge _badge = default;

    protected bool _isOpened = false;
    protected bool _isAccessible = false;
    protected IItemInventory _inventory = default;

    public static event System.Action<InventoryTabName> onOpen;

    public static event System.Action onItemCollectionChanged;

    public abstract InventoryTabName tabName { get; }

    public abstract bool hasNewItems { get; }

    public IItemInventory inventory
    {
        get
        {
            return _inventory;
        }
    }

    public bool isAccessible
    {
        get
        {
            return _isAccessible;
        }
    }

    public virtual void Init(IItemInventory inventory)
    {
        _inventory = inventory;
        // Each Init resets the tab to closed and accessible.
        _isOpened = false;
        _isAccessible = true;
    }

    public virtual void OnInventoryOpen() {}

    public virtual void OnBeforeInventoryClose()
    {
        _canvasGroup.interactable = false;
    }

    public virtual void OnAfterInventoryClose() {}

    public virtual void OnInventoryHidden() {}

    public void Open()
    {
        // Opening a tab that is already opened or locked does nothing, so onOpen fires once per
        // actual open.
        if (_isOpened || !_isAccessible)
        {
            return;
        }

        _isOpened = true;
        _toggle.Open();
        // A tab's badge is hidden while the tab is open and shown again on Close.
        _badge.Hide();
        OpenInternal();
        _canvasGroup.Show();
        onOpen?.Invoke(tabName);
    }

    public void Close()
    {
        if (!_isOpened)
        {
            return;
        }

        _isOpened = false;
        _canvasGroup.Hide();
        _toggle.Close();
        _badge.Show();
        CloseInternal();
    }

    public void Lock()
    {
        if (!_isAccessible)
        {
            return;
        }

        _isAccessible = false;
        _toggle.Disable();
    }

    public void Unlock()
    {
        if (_isAccessible)
        {
            return;
        }

        _isAccessible = true;
        _toggle.Enable();
        // Closing the toggle after enabling it shows the unlocked tab as not opened.
        _toggle.Close();
    }

    protected virtual void OpenInternal() {}
    protected virtual void CloseInternal() {}

    protected void RaiseOnItemCollectionChangedEvent()
    {
        onItemCollectionChanged?.Invoke();
    }

    public void OnOpenButtonPress()
    {
        _inventory.OpenTab(this);
    }
}
