/*
 * Singleton façade over an ItemServer built from the active save slot's item storage. Most public
 * members forward to the server. The manager re-raises the server's events as static events and
 * keeps the server in step with scene loads, biome changes, save-slot changes and main-quest
 * selection. Initialisation runs in a fixed order: create, load, set the main quest's mods, update
 * the shop, then subscribe. When the storage changes, the server is replaced and the event
 * handlers are moved from the old instance to the new one.
 */
using System;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

using DALRITRO.Utilities;
using DALRITRO.Items;


public sealed class ItemManager : UnityAutoSingleton<ItemManager, UnityAutoSingleton.ImmortalAspect>
{
    /// <summary>
    /// Recreated by OnStorageChanged. Handlers are detached from the old instance first, so that
    /// instance no longer reaches the static events.
    /// </summary>
    private ItemServer _server;

    /// <summary>
    /// Holds the mod name of a main quest that was deselected while Completed. Its mods stay until
    /// the next scene load or storage change zeroes them, and then this field resets to None.
    /// </summary>
    private ModificatorName _completedQuestModName;

    public int money
    {
        get
        {
            return _server.money;
        }
    }

    public static event Action<int> onMoneyAmountChanged;

    public static event Action<ItemBase> onItemAmountChanged;

    public static event Action<ShopItem> onShopItemStateChanged;

    public static event Action<ShopItem> onShopItemAccessChanged;

    public static event Action onModItemCollectionChanged;

    public static event Action onArtCollectionChanged;

    protected override void OnDestroyInternal()
    {
        Unsubscribe();
        UnsubscribeServer();
    }

    protected override void InitInternal()
    {
        CreateServer();
        LoadItems();
        AddMainQuestMod();
        UpdateShopItems();
        Subscribe();
        // Server events are hooked only after loading and the quest and shop updates, so none of
        // those steps is relayed to the static events.
        SubscribeServer();
    }

    private void CreateServer()
    {
        // Reads whichever save slot is active at call time; OnStorageChanged relies on this to
        // pick up a new slot.
        var store = SaveManager.I.activeSlot.itemStorage;
        _server = new ItemServer(store);
    }

    private void LoadItems()
    {
        _server.LoadItems();
    }

    private void AddMainQuestMod()
    {
        var quest = QuestManager.I.mainQuest;
        if (quest)
        {
            // The mod's amount is set to the quest's required count; for example, a main quest
            // needing 3 mods sets that mod's amount to 3.
            SetModItemAmount(quest.modName, quest.requiredModCount);
        }
    }

    private void RemoveCompletedQuestMod()
    {
        // Zeroes the recorded completed quest's mod, then clears the record. When nothing was
        // recorded, the name is already None.
        SetModItemAmount(_completedQuestModName, 0);
        _completedQuestModName = ModificatorName.None;
    }

    private void UpdateShopItems()
    {
        _server.UpdateShopItems();
    }

    public bool HasNewArts()
    {
        return _server.HasNewArts();
    }

    public bool IsArtUnlocked(ArtName artName)
    {
        return _server.IsArtUnlocked(artName);
    }

    public void SetArtWatched(ArtName artName)
    {
        _server.SetArtWatched(artName);
    }

    public void UnlockArt(ArtName artName)
    {
        _server.UnlockArt(artName);
    }

    public void LockArt(ArtName artName)
    {
        _server.LockArt(artName);
    }

    public IEnumerable<ArtItem> GetAvailableArts()
    {
        return _server.GetAvailableArts();
    }

    public void OpenRandomGearItem()
    {
        _server.OpenRandomGearItem();
    }

    public int GetGearItemID(CarName carName)
    {
        return _server.GetGearItemID(carName);
    }

    public bool Compare(int id, CarName carName)
    {
        return _server.Compare(id, carName);
    }

    public void SetGearItemAccess(CarName carName, ItemAccess access)
    {
        _server.SetGearItemAccess(carName, access);
    }

    public void EquipGearItem(CarName carName)
    {
        _server.EquipGearItem(carName);
    }

    public void OpenRandomLookItem()
    {
        _server.OpenRandomLookItem();
    }

    public IEnumerable<ShopItem> GetShopItems()
    {
        return _server.GetShopItems();
    }

    public bool IsMaxAmount(ShopItem shopItem)
    {
        return _server.IsMaxAmount(shopItem);
    }

    public void AlterShopItemState(int id)
    {
        _server.AlterShopItemState(id);
    }

    public void EquipShopItem(int id)
    {
        _server.EquipShopItem(id);
    }

    public bool RefundShopItem(ShopItem item)
    {
        return _server.RefundShopItem(item);
    }

    public void UpdateShopItemBuyState(ShopItem item)
    {
        _server.UpdateShopItemBuyState(item);
    }

    public void SetShopItemAccess(int id, ItemAccess access)
    {
        _server.SetShopItemAccess(id, access);
    }

    public void SetShopItemAccess(ShopItem item, ItemAccess access)
    {
        _server.SetShopItemAccess(item, access);
    }

    public void SetNewShopItemsAsUnlocked()
    {
        _server.SetNewShopItemsAsUnlocked();
    }

    public void SubItemAmount(int id)
    {
        _server.SubItemAmount(id);
    }

    public bool HasOpenItems(ItemType type)
    {
        return _server.HasOpenItems(type);
    }

    public bool AddMoney(int sum)
    {
        return _server.AddMoney(sum);
    }

    public bool SubMoney(int sum)
    {
        return _server.SubMoney(sum);
    }

    public void SetModItemAmount(ModificatorName modName, int amount)
    {
        _server.SetModItemAmount(modName, amount);
    }

    public void SubModItemAmount(ModificatorName modName, int amount = 1)
    {
        _server.SubModItemAmount(modName, amount);
    }

    public IModItem GetModItem(ModificatorName modName)
    {
        return _server.GetModItem(modName);
    }

    public IModItem[] GetAvailableModItems()
    {
        // Materializes the server's sequence into a new array on each call.
        return System.Linq.Enumerable.ToArray(_server.GetAvailableModItems());
    }

    private void OnQuestSelected(Quest quest)
    {
        // Only the main quest drives mod amounts; other quests are ignored.
        if (!quest.isMain)
            return;

        SetModItemAmount(quest.modName, quest.requiredModCount);
    }

    private void OnQuestDeselected(Quest quest)
    {
        if (!quest.isMain)
            return;

        // A completed main quest keeps its mods for now: the name is recorded, and
        // RemoveCompletedQuestMod zeroes them later. Any other deselected state zeroes them at
        // once.
        if (QuestState.Completed == quest.state)
        {
            _completedQuestModName = quest.modName;
            return;
        }

        SetModItemAmount(quest.modName, 0);
    }

    private void OnMoneyAmountChanged(int money)
    {
        // These handlers relay server events to static events, so listeners stay subscribed across
        // server replacement.
        onMoneyAmountChanged.InvokeSafe(money);
    }

    private void OnItemAmountChanged(ItemBase item)
    {
        onItemAmountChanged.InvokeSafe(item);
    }

    private void OnShopItemStateChanged(ShopItem item)
    {
        onShopItemStateChanged.InvokeSafe(item);
    }

    private void OnShopItemAccessChanged(ShopItem item)
    {
        onShopItemAccessChanged.InvokeSafe(item);
    }

    private void OnModItemCollectionChanged()
    {
        onModItemCollectionChanged.InvokeSafe();
    }

    private void OnArtItemCollectionChanged()
    {
        onArtCollectionChanged.InvokeSafe();
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The order matters when the completed quest and the current main quest share a mod name.
        // Zeroing first and then setting the required count leaves that count in place.
        RemoveCompletedQuestMod();
        AddMainQuestMod();
        UpdateShopItems();
    }

    private void OnSaveSlotChanged()
    {
        OnStorageChanged();
    }

    private void OnSaveSlotCleared(int id)
    {
        OnStorageChanged();
    }

    private void OnSaveSlotCreated(int id)
    {
        OnStorageChanged();
    }

    private void OnStorageChanged()
    {
        RemoveCompletedQuestMod();
        // Detaching before replacement stops the old server's later events from reaching the
        // static events.
        UnsubscribeServer();
        CreateServer();
        LoadItems();
        SubscribeServer(); // resolve issue: need load collections and order, but not send notifications about this
    }

    private void OnBiomeChanged(BiomeName biomeName)
    {
        // A biome change reloads both gear and look items for that biome on the current server.
        _server.LoadGearItems(biomeName);
        _server.LoadLookItems(biomeName);
    }

    private void Subscribe()
    {
        // External events are hooked once at init and removed in OnDestroyInternal. Unlike the
        // server events, they are not re-hooked when the storage changes.
        BiomeManager.onBiomeChanged += OnBiomeChanged;

        SceneManager.sceneLoaded += OnSceneLoaded;

        SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
        SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
        SaveManager.onSaveSlotCreated += OnSaveSlotCreated;

        QuestManager.onQuestSelected += OnQuestSelected;
        QuestManager.onQuestDeselected += OnQuestDeselected;
    }

    private void SubscribeServer()
    {
        _server.onMoneyAmountChanged += OnMoneyAmountChanged;
        _server.onItemAmountChanged += OnItemAmountChanged;
        _server.onShopItemStateChanged += OnShopItemStateChanged;
        _server.onShopItemAccessChanged += OnShopItemAccessChanged;
        _server.onModItemCollectionChanged += OnModItemCollectionChanged;
        _server.onArtItemCollectionChanged += OnArtItemCollectionChanged;
    }

    private void Unsubscribe()
    {
        BiomeManager.onBiomeChanged -= OnBiomeChanged;

        SceneManager.sceneLoaded -= OnSceneLoaded;

        SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
        SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
        SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;

        QuestManager.onQuestSelected -= OnQuestSelected;
        QuestManager.onQuestDeselected -= OnQuestDeselected;
    }

    private void UnsubscribeServer()
    {
        // The null check covers teardown before CreateServer has run.
        if (null != _server)
        {
            _server.onMoneyAmountChanged -= OnMoneyAmountChanged;
            _server.onItemAmountChanged -= OnItemAmountChanged;
            _server.onShopItemStateChanged -= OnShopItemStateChanged;
            _server.onShopItemAccessChanged -= OnShopItemAccessChanged;
            _server.onModItemCollectionChanged -= OnModItemCollectionChanged;
            _server.onArtItemCollectionChanged -= OnArtItemCollectionChanged;
        }
    }
}
