/*
 * Runs the art tab of the inventory: it creates the travel book, fills the art slots from the item
 * manager's available arts, and opens, closes or uses full-size arts. Init builds the lookup maps,
 * then the travel book, badges, slots and navigation routes, and subscribes to art collection and
 * travel book content events. Those events only mark the slots dirty or update the new-content
 * flags, and the slots are rebuilt on the next inventory open. The tab badge shows whether any art
 * is new or the travel book has new content.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Items;
using DALRITRO.Utilities;
using TravelBook;

public class InventoryArtTab : InventoryTabBase
{
    private const Art.ArtView kArtView = Art.ArtView.Open;
    private const bool kHasUpDownRoutes = true;

    [SerializeField]
    private Transform _artParent = default;

    [SerializeField]
    private Transform _travelBookParent = default;

    [SerializeField]
    private TravelBookController _travelBookPrefab = default;

    [SerializeField]
    private TravelBookSlot _travelBookSlot = default;

    [SerializeField]
    private InventoryArtSlotItem[] _itemPrefabs = { };

    [SerializeField]
    private InventoryArtSlot[] _slots = { };

    private Art _openedArt = default;

    /// <summary>
    /// These maps are keyed by art name. Full-size arts and slot items are instantiated once per
    /// name and reused across slot rebuilds, while the prefab map is filled once from _itemPrefabs.
    /// </summary>
    private Dictionary<ArtName, Art> _artMap = default;
    private Dictionary<ArtName, InventoryArtSlotItem> _itemMap = default;
    private Dictionary<ArtName, InventoryArtSlotItem> _itemPrefabMap = default;

    /// <summary>
    /// Set when the item manager reports an art collection change, and cleared when the slots are
    /// rebuilt on inventory open.
    /// </summary>
    private bool _areArtSlotsDirty = false;
    private bool _hasNewArts = false;
    private bool _hasNewTravelBookContents = false;

    private TravelBookController _travelBook = default;
    private ItemManager _itemManager = default;
    private InventoryArtTabRouteHelper _routeHelper = default;
    private InventoryBacklightSlot[] _routeSlots = default;

    public override InventoryTabName tabName
    {
        get
        {
            return InventoryTabName.Art;
        }
    }

    public override bool hasNewItems
    {
        get
        {
            return _hasNewArts || _hasNewTravelBookContents;
        }
    }

    protected void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Only the MusicBooster art can be used from this tab, and UseArt checks this before calling
    /// Use.
    /// </summary>
    private static bool IsUsable(ArtName name)
    {
        if (ArtName.MusicBooster == name)
        {
            return true;
        }

        return false;
    }

    public override void Init(IItemInventory inventory)
    {
        base.Init(inventory);

        const int kArtCount = 7;
        _artMap = new Dictionary<ArtName, Art>(kArtCount, Comparers.ArtNameComparer);
        _itemMap = new Dictionary<ArtName, InventoryArtSlotItem>(kArtCount, Comparers.ArtNameComparer);
        _itemPrefabMap = new Dictionary<ArtName, InventoryArtSlotItem>(kArtCount, Comparers.ArtNameComparer);
        _itemManager = ItemManager.I;
        // The order matters. Prefabs must be mapped before UpdateArtSlots instantiates slot items,
        // the travel book must exist before its content flag is read, and InitSlotRoutes creates
        // the route helper that UpdateSlotRoutes uses.
        MapItemPrefabs();
        InitTravelBook();
        CheckNewTravelBookContents();
        UpdateTravelBookBadge();
        UpdateArtSlots();
        InitSlotRoutes();
        UpdateSlotRoutes();
        UpdateTabBadge();
        Subscribe();
    }

    private void MapItemPrefabs()
    {
        for (int i = 0, count = _itemPrefabs.Length; i < count; i++)
        {
            var itemPrefab = _itemPrefabs[i];
            // Add throws if two prefabs share an art name.
            _itemPrefabMap.Add(itemPrefab.artName, itemPrefab);
        }
    }

    private void InitTravelBook()
    {
        _travelBook = Instantiate(_travelBookPrefab, _travelBookParent);
        _travelBook.Init(_inventory.zoneManager);
    }

    private void CheckNewTravelBookContents()
    {
        _hasNewTravelBookContents = _travelBook.hasNewContent;
    }

    private void CheckNewArts()
    {
        _hasNewArts = _itemManager.HasNewArts();
    }

    private void UpdateTravelBookBadge()
    {
        if (_hasNewTravelBookContents)
        {
            _travelBookSlot.badge.Enable();
        }
        else
        {
            _travelBookSlot.badge.Disable();
        }
    }

    private void UpdateTabBadge()
    {
        if (_hasNewArts || _hasNewTravelBookContents)
        {
            _badge.Enable();
        }
        else
        {
            _badge.Disable();
        }
    }

    public override void OnInventoryOpen()
    {
        base.OnInventoryOpen();
        // Slots are rebuilt only if the collection changed while the inventory was closed. The
        // travel book flag is re-read on each open.
        UpdateArtSlotsIfDirty();
        CheckNewTravelBookContents();
        UpdateTravelBookBadge();
        UpdateTabBadge();
    }

    public override void OnAfterInventoryClose()
    {
        base.OnAfterInventoryClose();

        _travelBook.Close();
        CloseArt();
        NotifySlotsOnClose();
        _badge.Hide();
        // The flag is re-read after the travel book is closed, so hasNewItems uses the book's flag
        // as it stands after Close.
        CheckNewTravelBookContents();
    }

    public override void OnInventoryHidden()
    {
        base.OnInventoryHidden();
        _badge.Hide();
    }

    protected override void OpenInternal()
    {
        NotifySlotsOnOpen();
    }

    protected override void CloseInternal()
    {
        NotifySlotsOnClose();
        CloseArt();
        _travelBook.Close();
    }

    private void NotifySlotsOnOpen()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            _slots[i].OnTabOpen();
        }
    }

    private void NotifySlotsOnClose()
    {
        for (int i = 0, count = _slots.Length; i < count; i++)
        {
            _slots[i].OnTabClose();
        }
    }

    public void OpenTravelBook()
    {
        _travelBook.Open();
    }

    public void OpenArt(ArtName artName)
    {
        // On a miss, TryGetValue writes null to _openedArt, so an unknown name also clears the
        // reference to the previously opened art.
        if (!_artMap.TryGetValue(artName, out _openedArt))
        {
            return;
        }

        _openedArt.Open();
        // Marking the art watched and then re-querying the item manager lets hasNewArts drop once
        // no new arts remain.
        _itemManager.SetArtWatched(artName);
        CheckNewArts();
    }

    public void CloseArt()
    {
        if (null != _openedArt)
        {
            _openedArt.Close();
        }
    }

    public void UseArt()
    {
        if (_openedArt != null && IsUsable(_openedArt.artName))
        {
            _openedArt.Use();
        }
    }

    private void UpdateArtSlotsIfDirty()
    {
        if (!_areArtSlotsDirty)
        {
            return;
        }

        _areArtSlotsDirty = false;
        UpdateArtSlots();
        UpdateSlotRoutes();
    }

    private void UpdateArtSlots()
    {
        if (_slots.IsNullOrEmpty())
        {
            return;
        }

        // The flag is recomputed from scratch as the OR over every art placed in a slot. Arts
        // beyond the slot count are neither placed nor counted.
        _hasNewArts = false;
        int slotCount = _slots.Length;
        int slotIndex = 0;

        foreach (var item in _itemManager.GetAvailableArts())
        {
            if (slotIndex == slotCount)
            {
                break;
            }

            bool isItemNew = ArtState.New == item.state;
            _hasNewArts |= isItemNew;
            InitSlot(item.artName, _slots[slotIndex], isItemNew);
            InitBigArt(item);
            slotIndex++;
        }

        // Leftover slots are disabled. For example, five slots and three available arts fill slots
        // 0 to 2 and disable slots 3 and 4.
        while (slotIndex < slotCount)
        {
            _slots[slotIndex].Disable();
            slotIndex++;
        }
    }

    private void InitSlot(ArtName name, InventoryArtSlot slot, bool isNew)
    {
        if (!_itemMap.TryGetValue(name, out InventoryArtSlotItem item))
        {
            // The indexer throws if no prefab was mapped for this art name.
            item = Instantiate(_itemPrefabMap[name], _artParent, false);
            _itemMap[name] = item;
        }

        slot.Init(item, this, isNew);
        slot.Enable();
    }

    private void InitBigArt(ArtItem item)
    {
        var artName = item.artName;

        // Each full-size art is created once per name, and later rebuilds reuse the cached
        // instance.
        if (!_artMap.TryGetValue(artName, out Art art))
        {
            art = Instantiate(item.prefab, _artParent, false);
            art.Init(kArtView, _inventory.zoneManager);
            _artMap[artName] = art;
        }
    }

    private void InitSlotRoutes()
    {
        // Travel book slot is placed in the first slot position
        var itemCount = _slots.Length + 1;
        // The route array is one entry longer than _slots. With six art slots it holds seven
        // entries, and slot i lands at index i + 1.
        _routeSlots = new InventoryBacklightSlot[itemCount];

        _routeSlots[0] = _travelBookSlot;

        for ( var slotIndex = 1; slotIndex < itemCount; slotIndex++ )
        {
            _routeSlots[slotIndex] = _slots[slotIndex - 1];
        }

        _routeHelper = new InventoryArtTabRouteHelper(_routeSlots);
    }

    private void UpdateSlotRoutes()
    {
        _routeHelper.SetSlotRoutes(kHasUpDownRoutes);
    }

    private void SetArtSlotsDirty()
    {
        _areArtSlotsDirty = true;
    }

    private void OnArtCollectionChanged()
    {
        // Slots are only marked dirty here, not rebuilt, while the new-art flag and listeners are
        // updated at once.
        SetArtSlotsDirty();
        CheckNewArts();
        RaiseOnItemCollectionChangedEvent();
    }

    private void OnContentStateChanged
    (
        ContentName name,
        ContentState prevState,
        ContentState newState
    )
    {
        bool prevNewTravelBookContents = _hasNewTravelBookContents;

        // An unlock marks new content at once without asking the book, while other transitions
        // re-read the book's own flag.
        if ( newState == ContentState.Unlocked )
        {
            _hasNewTravelBookContents = true;
        }
        else
        {
            CheckNewTravelBookContents();
        }

        // Listeners are notified only when the flag changes value, so repeated unlocks raise
        // nothing.
        if ( prevNewTravelBookContents != _hasNewTravelBookContents )
        {
            RaiseOnItemCollectionChangedEvent();
        }
    }

    private void Subscribe()
    {
        ItemManager.onArtCollectionChanged += OnArtCollectionChanged;
        TravelBookManager.I.onContentStateChanged += OnContentStateChanged;
    }

    private void Unsubscribe()
    {
        ItemManager.onArtCollectionChanged -= OnArtCollectionChanged;

        // The manager singleton may already be gone at teardown, so it is checked before it is
        // accessed.
        if ( !TravelBookManager.isDestroyed )
        {
            TravelBookManager.I.onContentStateChanged -= OnContentStateChanged;
        }
    }
}
