/*
 * Keeps the player's shop and inventory in step with preset assets loaded from Resources, and
 * raises events when money, amounts, access or states change. LoadItems merges tool, gear, look,
 * custom and art presets into the persistent ItemStorage and builds in-memory lookups by id and
 * modificator name over the same objects. Buying, equipping, refunding and random opening then
 * move each shop item through access values (New, Open, Unlocked) and states (Buy, CantBuy, Use,
 * Using). The lookups are filled only by loading, so id- and modificator-based calls find nothing
 * until LoadItems has run.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Items;
using DALRITRO.Utilities;
using Obfuscated.Class;

[Serializable]
public class ItemServer {
	/// <summary>
	/// Cap on a shop item's amount: at 100 a purchase is refused and UpdateShopItemBuyState turns
	/// Buy into CantBuy.
	/// </summary>
	private const int kMaxItemAmount = 100;
	/// <summary>
	/// Share of the cost paid back on refund; an item costing 10 returns (int)7.5 = 7.
	/// </summary>
	private const float kRefundNormCost = 0.75f;

	/// <summary>
	/// Receives the new balance after each successful AddMoney or SubMoney.
	/// </summary>
	public event Action<int> onMoneyAmountChanged;
	/// <summary>
	/// Raised after a purchase, a refund or a SubItemAmount decrement.
	/// </summary>
	public event Action<ItemBase> onItemAmountChanged;
	/// <summary>
	/// Raised only when ShopItem.SetState reports that the state changed.
	/// </summary>
	public event Action<ShopItem> onShopItemStateChanged;
	public event Action<ShopItem> onShopItemAccessChanged;
	/// <summary>
	/// Raised when SetModItemAmount or SubModItemAmount changes an amount.
	/// </summary>
	public event Action onModItemCollectionChanged;
	public event Action onArtItemCollectionChanged;

	/// <summary>
	/// Holds money and the tool, gear, look and art collections; the dictionaries below only index
	/// objects stored here, except custom items, which live only in _customItems.
	/// </summary>
	private readonly ItemStorage _storage;

	/// <summary>
	/// Every loaded tool, gear, look and custom item by preset id; a later preset with the same id
	/// replaces the earlier entry.
	/// </summary>
	private readonly Dictionary<int, ItemBase> _items;
	/// <summary>
	/// Tools, gears and looks only; custom and art items are never shop items.
	/// </summary>
	private readonly Dictionary<int, ShopItem> _shopItems;
	private readonly Dictionary<int, CustomItem> _customItems;

	/// <summary>
	/// Tools and custom items by modificator name; on a duplicate name the last one loaded wins.
	/// </summary>
	private readonly Dictionary<ModificatorName, IModItem> _modItems;

	public int money => _storage.money;

	public ItemServer(ItemStorage storage) {
		_storage = storage;

		_items = new Dictionary<int, ItemBase>();
		_shopItems = new Dictionary<int, ShopItem>();
		_customItems = new Dictionary<int, CustomItem>();

		_modItems = new Dictionary<ModificatorName, IModItem>(Comparers.ModificatorNameComparer);
	}

	#region Re/Loading
	public void LoadItems() {
		var biomeName = BiomeManager.I.biomeName;
		LoadItems(biomeName);
	}

	/// <summary>
	/// Custom items load after tools, so a custom item sharing a modificator name with a tool
	/// replaces it in _modItems.
	/// </summary>
	public void LoadItems(BiomeName biomeName) {
		LoadToolItems();
		LoadGearItems(biomeName);
		LoadLookItems(biomeName);
		LoadCustomItems();
		LoadArtItems();
	}
	#endregion

	#region ToolItem
	private void LoadToolItems() {
		var presets = LoadToolItemPresets();
		if (presets == null) {
			return;
		}

		for (int i = 0, n = presets.Length; i < n; i++) {
			AddToolItemPreset(presets[i]);
		}
	}

	/// <summary>
	/// Returns null when the asset is missing, which LoadToolItems treats as nothing to load.
	/// </summary>
	private ToolItemPreset[] LoadToolItemPresets() {
		var container = UnityEngine.Resources.Load<ToolItemPresetContainer>("ScriptableObjects/ToolItemPresetContainer");
		if (null == container) {
			return null;
		}

		return container.items;
	}

	private void AddToolItemPreset(ToolItemPreset preset) {
		int id = preset.id;

		// A stored tool keeps its progress and is only passed the preset through Init; a tool seen
		// for the first time is created and stored.
		if (!_storage.tools.TryGetValue(id, out var item)) {
			item = new ToolItem(preset);
			_storage.tools[id] = item;
		} else {
			item.Init(preset);
		}

		_items[id] = item;
		_shopItems[id] = item;

		_modItems[item.modName] = item;

		UpdateShopItemOpenOrder(item, item.access);
		// A tool whose unlock biome lies before the current biome goes straight to Unlocked, with
		// no event and no open order.
		UnlockShopItemIfBiomeIsCompleted(item, item.unlockInBiome);
	}
	#endregion

	#region GearItem
	public void OpenRandomGearItem() {
		OpenRandomProbableShopItem(_storage.gears.Values);
	}

	/// <summary>
	/// Returns -1 when no gear is stored for the car.
	/// </summary>
	public int GetGearItemID(CarName carName) {
		return _storage.gears.TryGetValue(carName, out var item) ? item.id : -1;
	}

	public bool Compare(int id, CarName carName) {
		return _storage.gears.TryGetValue(carName, out var item) && item.id == id;
	}

	public void LoadGearItems(BiomeName biomeName) {
		var presets = LoadGearItemPresets(biomeName);
		if (presets == null) {
			return;
		}

		for (int i = 0, n = presets.Length; i < n; i++) {
			AddGearItemPreset(presets[i]);
		}
	}

	private GearItemPreset[] LoadGearItemPresets(BiomeName biomeName) {
		var container = UnityEngine.Resources.Load<GearItemPresetContainer>("ScriptableObjects/GearItemPresetContainer");
		if (null == container) {
			return null;
		}

		GearItemPreset[] presets = null;
		if (!container.TryGet(biomeName, ref presets)) {
			return null;
		}

		return presets;
	}

	private void AddGearItemPreset(GearItemPreset preset) {
		var carName = preset.carName;
		if (!_storage.gears.TryGetValue(carName, out var item)) {
			item = new GearItem(preset);
			_storage.gears[carName] = item;
		} else if (ItemAccess.New == item.access) {
			item = new GearItem(preset);
			_storage.gears[carName] = item;
		} else {
			item.Init(preset);
		}

		// The lookups use the preset id, while storage is keyed by car name.
		int id = preset.id;
		_items[id] = item;
		_shopItems[id] = item;

		UpdateShopItemOpenOrder(item, item.access);
	}

	public void SetGearItemAccess(CarName carName, ItemAccess access) {
		if (!_storage.gears.TryGetValue(carName, out var item)) {
			return;
		}

		SetShopItemAccess(item, access);
	}

	public void EquipGearItem(CarName carName) {
		if (!_storage.gears.TryGetValue(carName, out var item)) {
			return;
		}

		EquipShopItem(item);
	}
	#endregion

	#region LookItem
	public void OpenRandomLookItem() {
		OpenRandomProbableShopItem(_storage.looks.Values);
	}

	public void LoadLookItems(BiomeName biomeName) {
		var presets = LoadLookItemPresets(biomeName);
		if (presets == null) {
			return;
		}

		for (int i = 0, n = presets.Length; i < n; i++) {
			AddLookItemPreset(presets[i]);
		}
	}

	private LookItemPreset[] LoadLookItemPresets(BiomeName biomeName) {
		var container = UnityEngine.Resources.Load<LookItemPresetContainer>("ScriptableObjects/LookItemPresetContainer");
		if (null == container) {
			return null;
		}

		LookItemPreset[] presets = null;
		if (!container.TryGet(biomeName, ref presets)) {
			return null;
		}

		return presets;
	}

	private void AddLookItemPreset(LookItemPreset preset) {
		var chuSkinName = preset.chuSkinName;
		if (!_storage.looks.TryGetValue(chuSkinName, out var item)) {
			item = new LookItem(preset);
			_storage.looks[chuSkinName] = item;
		} else if (ItemAccess.New == item.access) {
			item = new LookItem(preset);
			_storage.looks[chuSkinName] = item;
		} else {
			item.Init(preset);
		}

		int id = preset.id;
		_items[id] = item;
		_shopItems[id] = item;

		UpdateShopItemOpenOrder(item, item.access);
	}
	#endregion

	#region CustomItem
	private void LoadCustomItems() {
		var presets = LoadCustomItemPresets();
		if (presets == null) {
			return;
		}

		for (int i = 0, n = presets.Length; i < n; i++) {
			AddCustomItemPreset(presets[i]);
		}
	}

	private CustomItemPreset[] LoadCustomItemPresets() {
		var container = UnityEngine.Resources.Load<CustomItemPresetContainer>("ScriptableObjects/CustomItemPresetContainer");
		if (null == container) {
			return null;
		}

		return container.items;
	}

	private void AddCustomItemPreset(CustomItemPreset preset) {
		int id = preset.id;

		// Custom items are not in ItemStorage, so each ItemServer creates them afresh; later loads
		// on the same server reuse them.
		if (!_customItems.TryGetValue(id, out var item)) {
			item = new CustomItem(preset);
			_customItems[id] = item;
		} else {
			item.Init(preset);
		}

		_items[id] = item;
		_modItems[item.modName] = item;
	}
	#endregion

	#region ArtItem
	/// <summary>
	/// True if any stored art is in New, the state UnlockArt sets and SetArtWatched replaces with
	/// Unlocked.
	/// </summary>
	public bool HasNewArts() {
		foreach (var artItem in _storage.arts.Values) {
			if (ArtState.New == artItem.state) {
				return true;
			}
		}

		return false;
	}

	public bool IsArtUnlocked(ArtName artName) {
		if (!_storage.arts.TryGetValue(artName, out var item)) {
			return false;
		}

		// Both New and Unlocked count as unlocked; an unknown art name counts as locked.
		return ArtState.Locked != item.state;
	}

	public void SetArtWatched(ArtName artName) {
		SetArtState(artName, ArtState.Unlocked);
	}

	public void UnlockArt(ArtName artName) {
		// The event fires whenever the art exists, even if it already had that state.
		if (SetArtState(artName, ArtState.New)) {
			onArtItemCollectionChanged.InvokeSafe();
		}
	}

	public void LockArt(ArtName artName) {
		if (SetArtState(artName, ArtState.Locked)) {
			onArtItemCollectionChanged.InvokeSafe();
		}
	}

	/// <summary>
	/// Returns false only for an unknown art name; the state is written without comparing it to the
	/// old one.
	/// </summary>
	private bool SetArtState(ArtName artName, ArtState artState) {
		if (!_storage.arts.TryGetValue(artName, out var item)) {
			return false;
		}

		item.state = artState;
		return true;
	}

	/// <summary>
	/// Yields lazily from storage, so the result reflects states at enumeration time.
	/// </summary>
	public IEnumerable<ArtItem> GetAvailableArts() {
		var allArts = _storage.arts.Values;
		foreach (var artItem in allArts) {
			if (ArtState.Locked != artItem.state) {
				yield return artItem;
			}
		}
	}

	public void LoadArtItems() {
		var presets = LoadArtItemPresets();
		if (presets == null) {
			return;
		}

		for (int i = 0, n = presets.Length; i < n; i++) {
			AddArtItemPreset(presets[i]);
		}
	}

	private ArtItemPreset[] LoadArtItemPresets() {
		var container = UnityEngine.Resources.Load<ArtItemPresetContainer>("ScriptableObjects/ArtItemPresetContainer");
		if (null == container) {
			return null;
		}

		return container.arts;
	}

	/// <summary>
	/// Arts are kept only in storage; they get no entry in _items or _shopItems.
	/// </summary>
	private void AddArtItemPreset(ArtItemPreset preset) {
		if (!_storage.arts.TryGetValue(preset.artName, out var item)) {
			item = new ArtItem(preset);
			_storage.arts[preset.artName] = item;
		} else {
			item.Init(preset);
		}
	}
	#endregion

	#region IModifiableProbable
	/// <summary>
	/// An item that is already owned (amount above 0) becomes Unlocked and usable; otherwise it
	/// becomes Open and its Buy or CantBuy state is rechecked against the current money.
	/// </summary>
	private void OpenRandomProbableShopItem<T>(ICollection<T> probables) where T : ShopItem, IModifiableProbable {
		var item = GetRandomProbableShopItemToOpen(probables);
		if (item == null) {
			return;
		}

		if (0 < item.amount) {
			SetShopItemAccess(item, ItemAccess.Unlocked);
			SetShopItemState(item, ItemState.Use);
		} else {
			SetShopItemAccess(item, ItemAccess.Open);
			UpdateShopItemBuyState(item);
		}
	}

	private T GetRandomProbableShopItemToOpen<T>(ICollection<T> probables) where T : ShopItem, IModifiableProbable {
		var list = GetProbableShopItemsToOpen(probables);
		if (list.Count == 0) {
			return default;
		}

		// Candidate probabilities are normalized before the weighted pick.
		RandomUtility.NormalizeProbabilitiesOverride(list);
		return RandomUtility.GetItemByProbabilities(list);
	}

	private List<T> GetProbableShopItemsToOpen<T>(ICollection<T> probables) where T : ShopItem, IModifiableProbable {
		var list = new List<T>(probables.Count);

		foreach (var probable in probables) {
			// Candidates must have a positive probability, still be in Buy and still be New; with
			// none, nothing is opened.
			if (probable.probability > 0 && ItemState.Buy == probable.state && ItemAccess.New == probable.access) {
				list.Add(probable);
			}
		}

		return list;
	}
	#endregion

	#region ShopItem
	public IEnumerable<ShopItem> GetShopItems() {
		return _shopItems.Values;
	}

	public bool IsMaxAmount(ShopItem item) {
		return kMaxItemAmount <= item.amount;
	}

	/// <summary>
	/// Assigns an order only on a transition from New to Open; with the counter at its default 0,
	/// the first item opened gets order 0 and the next gets 1.
	/// </summary>
	private void UpdateShopItemOpenOrder(ShopItem item, ItemAccess access) {
		if (ItemAccess.New != item.access) {
			return;
		}

		if (ItemAccess.Open != access) {
			return;
		}

		item.order = _storage.shopItemOpenOrder++;
	}

	/// <summary>
	/// Goes through SetShopItemAccess so each change raises an event; the target Unlocked never
	/// assigns an open order.
	/// </summary>
	public void SetNewShopItemsAsUnlocked() {
		foreach (var item in _shopItems.Values) {
			if (ItemAccess.New == item.access) {
				SetShopItemAccess(item, ItemAccess.Unlocked);
			}
		}
	}

	/// <summary>
	/// Skips when the state is already equal, and raises the event only if SetState accepts the
	/// change.
	/// </summary>
	private void SetShopItemState(ShopItem item, ItemState state) {
		if (item.state == state) {
			return;
		}

		if (item.SetState(state)) {
			onShopItemStateChanged.InvokeSafe(item);
		}
	}

	#region Access
	public void SetShopItemAccess(int id, ItemAccess access) {
		if (!_shopItems.TryGetValue(id, out var item)) {
			return;
		}

		SetShopItemAccess(item, access);
	}

	public void SetShopItemAccess(ShopItem item, ItemAccess access) {
		if (item.access == access) {
			return;
		}

		// Must run before the assignment below, because it reads the old access to detect a
		// New-to-Open step.
		UpdateShopItemOpenOrder(item, access);

		item.access = access;
		onShopItemAccessChanged.InvokeSafe(item);
	}
	#endregion

	#region State
	/// <summary>
	/// Order: cap check, payment, amount increment, buy-state refresh (may turn into CantBuy), then
	/// equip; if payment fails nothing changes.
	/// </summary>
	public void TryBuyShopItem(ShopItem item) {
		if (IsMaxAmount(item)) {
			return;
		}

		if (!SubMoney(item.cost)) {
			return;
		}

		item.amount++;
		onItemAmountChanged.InvokeSafe(item);

		UpdateShopItemBuyState(item);
		EquipShopItem(item);
	}

	public void EquipShopItem(int id) {
		if (!_shopItems.TryGetValue(id, out var item)) {
			return;
		}

		EquipShopItem(item);
	}

	private void EquipShopItem(ShopItem item) {
		// Only if Equip succeeds is the current Using item of the same type set back to Use, and
		// then this one set to Using, so at most one item per type is in use.
		if (!item.Equip()) {
			return;
		}

		UnequipShopItemOfType(item.type);
		SetShopItemState(item, ItemState.Using);
	}

	private void UnequipShopItemOfType(ItemType type) {
		foreach (var item in _shopItems.Values) {
			if (item.type == type && ItemState.Using == item.state) {
				SetShopItemState(item, ItemState.Use);
				// Stops at the first match, relying on at most one Using item per type.
				break;
			}
		}
	}

	public void AlterShopItemState(int id) {
		if (!_shopItems.TryGetValue(id, out var item)) {
			return;
		}

		// Items in CantBuy or Using are left unchanged.
		switch (item.state) {
			case ItemState.Buy:
				TryBuyShopItem(item);
				break;
			case ItemState.Use:
				EquipShopItem(item);
				break;
				//no default
		}
	}

	/// <summary>
	/// Access first, so tools opened in this biome also get their buy state evaluated.
	/// </summary>
	public void UpdateShopItems() {
		UpdateShopItemsAccess();
		UpdateShopItemsBuyState();
	}

	private void UpdateShopItemsAccess() {
		foreach (var item in _storage.tools.Values) {
			UpdateShopItemAccess(item, item.unlockInBiome);
		}
	}

	/// <summary>
	/// Only a tool still New whose unlock biome equals the current one becomes Open, which also
	/// gives it an open order.
	/// </summary>
	private void UpdateShopItemAccess(ShopItem item, BiomeName unlockInBiome) {
		if (ItemAccess.New != item.access) {
			return;
		}

		if (unlockInBiome != BiomeManager.I.biomeName) {
			return;
		}

		SetShopItemAccess(item, ItemAccess.Open);
	}

	private void UpdateShopItemsBuyState() {
		foreach (var item in _shopItems.Values) {
			UpdateShopItemBuyState(item);
		}
	}

	/// <summary>
	/// Toggles only between Buy and CantBuy; New items and items in Use or Using are untouched.
	/// With cost 50 and money 30, Buy becomes CantBuy; once money reaches 50 it returns to Buy.
	/// </summary>
	public void UpdateShopItemBuyState(ShopItem item) {
		if (ItemAccess.New == item.access) {
			return;
		}

		if (item.cost > _storage.money || item.amount >= kMaxItemAmount) {
			if (ItemState.Buy == item.state) {
				SetShopItemState(item, ItemState.CantBuy);
			}
		} else if (ItemState.CantBuy == item.state) {
			SetShopItemState(item, ItemState.Buy);
		}
	}
	#endregion

	#region Refund
	/// <summary>
	/// Refund decides whether a refund is possible; only then are listeners told, the buy state
	/// rechecked and part of the cost paid back.
	/// </summary>
	public bool RefundShopItem(ShopItem item) {
		if (!item.Refund()) {
			return false;
		}

		onItemAmountChanged.InvokeSafe(item);
		UpdateShopItemBuyState(item);

		// Truncates toward zero, so a cost of 1 returns nothing and AddMoney rejects the 0.
		int money = (int)(item.cost * kRefundNormCost);
		AddMoney(money);

		return true;
	}
	#endregion

	private void UnlockShopItemIfBiomeIsCompleted(ShopItem item, BiomeName unlockInBiome) {
		if (ItemAccess.New != item.access) {
			return;
		}

		if (!BiomeHelper.IsValidBiomeName(unlockInBiome)) {
			return;
		}

		// Relies on BiomeName ordering: only a biome earlier than the current one counts as
		// completed; the current biome itself is handled by UpdateShopItemAccess.
		if (unlockInBiome >= BiomeManager.I.biomeName) {
			return;
		}

		item.access = ItemAccess.Unlocked;
	}
	#endregion

	#region ItemBase
	/// <summary>
	/// Decrements by one and never below zero; at zero no event is raised.
	/// </summary>
	public void SubItemAmount(int id) {
		if (!_items.TryGetValue(id, out var item)) {
			return;
		}

		if (item.amount > 0) {
			item.amount--;
			onItemAmountChanged.InvokeSafe(item);
		}
	}
	#endregion

	#region IModItem
	public bool HasOpenItems(ItemType type) {
		foreach (var item in _shopItems.Values) {
			if (item.type == type && ItemAccess.Open == item.access) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// None and unknown names are ignored, negative amounts become 0, and the event fires only when
	/// the value actually changes.
	/// </summary>
	public void SetModItemAmount(ModificatorName modName, int amount) {
		if (ModificatorName.None == modName) {
			return;
		}

		if (amount < 0) {
			amount = 0;
		}

		if (!_modItems.TryGetValue(modName, out var item)) {
			return;
		}

		if (item.amount == amount) {
			return;
		}

		item.amount = amount;
		onModItemCollectionChanged.InvokeSafe();
	}

	public void SubModItemAmount(ModificatorName modName, int amount = 1) {
		if (ModificatorName.None == modName) {
			return;
		}

		if (!_modItems.TryGetValue(modName, out var item)) {
			return;
		}

		// Refuses the whole subtraction when fewer than the requested amount remain.
		if (item.amount < amount) {
			return;
		}

		item.amount -= amount;
		onModItemCollectionChanged.InvokeSafe();
	}

	public IModItem GetModItem(ModificatorName modName) {
		// Returns null for an unknown modificator name.
		return _modItems.TryGetValue(modName, out var item) ? item : default;
	}

	/// <summary>
	/// Yields only items with a positive amount, lazily at enumeration time.
	/// </summary>
	public IEnumerable<IModItem> GetAvailableModItems() {
		var allItems = _modItems.Values;
		foreach (var modItem in allItems) {
			if (modItem.amount > 0) {
				yield return modItem;
			}
		}
	}
	#endregion

	/// <summary>
	/// Zero or negative sums are rejected with no event.
	/// </summary>
	public bool AddMoney(int sum) {
		if (sum <= 0) {
			return false;
		}

		_storage.money += sum;
		onMoneyAmountChanged.InvokeSafe(_storage.money);

		return true;
	}

	/// <summary>
	/// Fails with no change and no event when the balance is below the sum.
	/// </summary>
	public bool SubMoney(int sum) {
		if (_storage.money < sum) {
			return false;
		}

		_storage.money -= sum;
		onMoneyAmountChanged.InvokeSafe(_storage.money);

		return true;
	}
}
