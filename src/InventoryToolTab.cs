/*
 * Fills a fixed array of tool slots for the inventory. It gives one slot to each available mod
 * item, in the order ItemManager returns them. It then adds a gum slot when coop mode is on and
 * the gum count is above zero, and disables every slot left over. Events from the item, gum and
 * coop managers mark the tab dirty; the slots rebuild at once while the tab is open, and otherwise
 * on the next open. Item views are instantiated once per mod item id and reused. Opening the tab
 * marks gum as discovered, which clears hasNewItems.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;

public class InventoryToolTab : InventoryTabBase
{
    [SerializeField]
    private SlotItem                _gumSlotItemPrefab;

    [SerializeField]
    private InventoryToolSlot[]     _slots;

    private bool                    _isDirty;
    private bool                    _hasGum;
    private Transform               _transform;
    private SlotItem                _gumSlotItem;
    private CoopManager             _coopManager;
    private ItemManager             _itemManager;
    private GumDataManager          _gumDataManager;
    /// <summary>
    /// Views cached by mod item id; GetItem creates each one on first use.
    /// </summary>
    private Dictionary<int, SlotItem>  _items;

    public override InventoryTabName tabName
    {
        get { return InventoryTabName.Tool;  }
    }

    /// <summary>
    /// True only while gum is present and has not yet been seen in the inventory.
    /// </summary>
    public override bool hasNewItems
    {
        get { return _hasGum && false == _gumDataManager.discoveredInInventory;  }
    }

    protected void OnDestroy()
    {
        Unsubscribe();
    }

    public override void Init(IItemInventory inventory)
    {
        base.Init(inventory);

        // Starting dirty makes the UpdateSlots call below do a full fill.
        _isDirty             = true;
        _transform           = transform;
        _coopManager         = CoopManager.I;
        _itemManager         = ItemManager.I;
        _gumDataManager      = GumDataManager.I;
        _items               = new Dictionary<int, SlotItem>();

        Subscribe();
        // CheckGum must come before UpdateSlots, which reads _hasGum to decide whether to build
        // the gum slot.
        CheckGum();
        UpdateSlots();
    }

    /// <summary>
    /// Gives each prefab its own slot as a singular item with amount zero, skips prefabs beyond the
    /// slot count and disables the rest. Each call makes new instances and leaves the dirty flag as
    /// it is.
    /// </summary>
    public void ShowSlotsWithoutCorners(SlotItem[] prefabs)
    {
        if(ICollectionUtility.IsNullOrEmpty(_slots))
        {
            return;
        }

        int capacity   = _slots.Length;
        int index      = 0;

        foreach (SlotItem prefab in prefabs)
        {
            if(capacity == index)
            {
                break;
            }

            SlotItem slotItem   = Instantiate(prefab, _transform);

            slotItem.isSingular = true;

            InventoryToolSlot slot   = _slots[index];

            slot.Init(0, slotItem);
            slot.Enable();

            ++index;
        }

        while(index < capacity)
        {
            _slots[index].Disable();
            ++index;
        }
    }

    protected override void OpenInternal()
    {
        UpdateSlots();

        // Discovery is set after UpdateSlots, so the gum slot built on this open still shows its
        // badge; the event lets listeners re-read hasNewItems.
        if(_hasGum
        && false == _gumDataManager.discoveredInInventory)
        {
            _gumDataManager.discoveredInInventory   = true;
            RaiseOnItemCollectionChangedEvent();
        }
    }

    protected override void CloseInternal()
    {
        _badge.Disable();
        DisableItemBadges();
    }

    private void DisableItemBadges()
    {
        for (int i = 0, n = _slots.Length; i < n; ++i)
        {
            _slots[i].DisableBadge();
        }
    }

    private void UpdateSlots()
    {
        if(false == _isDirty)
        {
            return;
        }

        // The flag is cleared before the empty check, so a missing slot array is not checked again
        // on every open.
        _isDirty   = false;

        if(_slots.IsNullOrEmpty())
        {
            return;
        }

        int index              = 0;
        int capacity           = _slots.Length;
        ICollection<IModItem>  modItems   = _itemManager.GetAvailableModItems();

        foreach (IModItem modItem in modItems)
        {
            if(capacity == index)
            {
                break;
            }

            SlotItem         slotItem   = GetItem(modItem);
            InventoryToolSlot   slot       = _slots[index];

            slot.Init(modItem.amount, slotItem);
            slot.Enable();

            ++index;
        }

        // Gum takes the slot after the last mod item and is left out when mod items fill every
        // slot; for example, with 4 slots and 3 mod items gum goes to slot 3, and with 4 mod items
        // it gets no slot.
        if(_hasGum
        && index < capacity)
        {
            UpdateGumSlot(_slots[index]);
            ++index;
        }

        while(index < capacity)
        {
            _slots[index].Disable();
            ++index;
        }
    }

    private void UpdateGumSlot(InventoryToolSlot slot)
    {
        // The gum view is made once and reused on every rebuild.
        if(null == _gumSlotItem)
        {
            _gumSlotItem         = Instantiate(_gumSlotItemPrefab, _transform);
        }

        int    amount    = _gumDataManager.count;
        bool   showBadge = false == _gumDataManager.discoveredInInventory;

        slot.Init(amount, _gumSlotItem, showBadge);
        slot.Enable();
    }

    private void CheckGum()
    {
        // Gum counts only in coop mode with a positive count, so a count of zero hides the gum
        // slot.
        _hasGum   = CoopMode.Coop == _coopManager.mode
                 && 0 < _gumDataManager.count;
    }

    private SlotItem GetItem(IModItem modItem)
    {
        SlotItem  item;

        // Each mod item id gets a single instance, so a rebuild reuses views instead of creating
        // duplicates.
        if(false == _items.TryGetValue(modItem.id, out item))
        {
            item                  = Instantiate(modItem.prefab, _transform);
            _items[modItem.id]    = item;
        }

        return item;
    }

    private void SetDirtyOrUpdate()
    {
        _isDirty   = true;

        // While the tab is closed the rebuild waits for OpenInternal, which calls UpdateSlots.
        if(_isOpened)
        {
            UpdateSlots();
        }
    }

    private void OnModItemCollectionChanged()
    {
        SetDirtyOrUpdate();
    }

    private void OnCoopModeChanged(CoopMode mode)
    {
        CheckGum();
        SetDirtyOrUpdate();
        // The gum state may have changed, so listeners are told to re-read hasNewItems.
        RaiseOnItemCollectionChangedEvent();
    }

    private void OnGumCountChanged()
    {
        CheckGum();
        SetDirtyOrUpdate();
        RaiseOnItemCollectionChangedEvent();
    }

    private void Subscribe()
    {
        ItemManager.onModItemCollectionChanged += OnModItemCollectionChanged;
        _gumDataManager.onGumCountChanged      += OnGumCountChanged;
        _coopManager.onModeChanged             += OnCoopModeChanged;
    }

    private void Unsubscribe()
    {
        ItemManager.onModItemCollectionChanged -= OnModItemCollectionChanged;

        // The null checks cover a tab destroyed before Init assigned the managers.
        if(null != _gumDataManager)
        {
            _gumDataManager.onGumCountChanged  -= OnGumCountChanged;
        }

        if (null != _coopManager)
        {
            _coopManager.onModeChanged         -= OnCoopModeChanged;
        }
    }
}
