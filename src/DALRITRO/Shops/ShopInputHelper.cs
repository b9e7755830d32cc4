/*
 * Builds and maintains the controller navigation graph between shop shelf backlights. Shelves
 * arrive through the shelf-generated event and are grouped by item type in generation order. Init
 * then walks each type's list: it registers every shelf backlight in the ShopMain zone, gives each
 * the tab's scroll centerer, routes it left to the tab backlight, and links neighbouring shelves
 * up and down. Init expects at least one Tool shelf, because it shows the first Tool shelf's
 * backlight at the end. Later events update the graph: an access change re-links the whole list
 * and moves focus to the changed shelf, and opening a tab points the exit and tab backlights down
 * or right to that tab's first shelf.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Shops
{
    public class ShopInputHelper : MonoBehaviour
    {
        /// <summary>
        /// Its down route is repointed to the first shelf's active backlight whenever a tab opens,
        /// or when the first shelf of the open tab changes access.
        /// </summary>
        [SerializeField]
        private BaseBacklight _exitBacklight;
        /// <summary>
        /// Indexed by the integer value of ItemType in SetRoutes, so the array order must follow
        /// the enum values. Every entry's right route is pointed at the open tab's first shelf.
        /// </summary>
        [SerializeField]
        private BaseBacklight[] _tabBacklights;
        /// <summary>
        /// Indexed by ItemType in the same way as the tab backlights: one scroll helper per tab,
        /// shared by all shelves of that tab.
        /// </summary>
        [SerializeField]
        private ScrollRectHelper[] _centerers;

        /// <summary>
        /// Shelves per item type, in the order they were generated. That order is the vertical
        /// navigation order. Only these three keys exist, so the indexer in OnShelfGenerated throws
        /// KeyNotFoundException for a shelf of any other type.
        /// </summary>
        private Dictionary<ItemType, List<ShopShelfBase>> _shelves = new Dictionary<ItemType, List<ShopShelfBase>>(3, Comparers.ItemTypeComparer)
        {
            { ItemType.Tool, new List<ShopShelfBase>(10) },
            { ItemType.Gear, new List<ShopShelfBase>(10) },
            { ItemType.Look, new List<ShopShelfBase>(10) }
        };

        /// <summary>
        /// Null until Init runs. OnTabOpened checks for null before asking it to show a backlight,
        /// while the other handlers use it directly.
        /// </summary>
        private InputZoneManager _zoneManager;

        /// <summary>
        /// Null until the first tab opens. OnItemAccessChanged compares against it so that the exit
        /// and tab routes are rewritten only for the tab currently on screen.
        /// </summary>
        private ItemType? _openedTab;


        /// <summary>
        /// The static events are hooked in Awake and unhooked in OnDestroy, so they never keep a
        /// reference to a destroyed instance and call it.
        /// </summary>
        private void Awake()
        {
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Backlights are registered with the zone inside SetRoutes before ShowDefaultBacklight
        /// asks the zone to show one of them. Tips are set per shelf from its current access and
        /// state.
        /// </summary>
        public void Init(InputZoneManager zoneManager)
        {
            _zoneManager = zoneManager;

            SetRoutes(ItemType.Tool);
            SetRoutes(ItemType.Gear);
            SetRoutes(ItemType.Look);

            UpdateTips(ItemType.Tool);
            UpdateTips(ItemType.Gear);
            UpdateTips(ItemType.Look);

            ShowDefaultBacklight();
        }

        /// <summary>
        /// Only Tool shelves have separate buy and refund backlights. Every other type uses the
        /// single buyBacklight for purchase.
        /// </summary>
        private bool HasSplitButtons(ShopShelfBase shelf)
        {
            return ItemType.Tool == shelf.type;
        }

        /// <summary>
        /// Throws if no Tool shelf has been generated, because index 0 of an empty list is out of
        /// range.
        /// </summary>
        private void ShowDefaultBacklight()
        {
            var firstToolsShelf = _shelves[ItemType.Tool][0];
            var backlight = GetBacklight(firstToolsShelf);
            _zoneManager.ShowBacklight(ZoneName.ShopMain, backlight);
        }

        /// <summary>
        /// Maps the shelf's access to the backlight that currently acts for it. New and Unlocked
        /// give the buy button (the split buy button for Tool), Open gives openBacklight, Locked
        /// gives lockedBacklight, and any other value gives null.
        /// </summary>
        private BaseBacklight GetBacklight(ShopShelfBase shelf)
        {
            switch (shelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    return HasSplitButtons(shelf) ? shelf.shelfData.buySplitBacklight : shelf.shelfData.buyBacklight;
                case ItemAccess.Open:
                    return shelf.shelfData.openBacklight;
                case ItemAccess.Locked:
                    return shelf.shelfData.lockedBacklight;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The integer value of the type picks the centerer and tab backlight. For example, a type
        /// whose value is 1 uses _centerers[1] and _tabBacklights[1].
        /// </summary>
        private void SetRoutes(ItemType itemType)
        {
            if (!_shelves.TryGetValue(itemType, out var shelves))
            {
                return;
            }

            var iType = ((int)itemType);
            var centerer = _centerers[iType];
            var tabBacklight = _tabBacklights[iType];
            ShopShelfBase prevShelf = null;

            // prevShelf carries the shelf above, so each neighbouring pair is linked once. The
            // first shelf gets no up link.
            for (int iShelf = 0, lenShelf = shelves.Count; iShelf < lenShelf; iShelf++)
            {
                var curShelf = shelves[iShelf];

                AddShelfBacklightsToInputManager(curShelf);
                SetScrollRectCenterers(curShelf, centerer);
                SetTabRoutes(curShelf, tabBacklight);
                SetShelfRoutes(curShelf, prevShelf);

                prevShelf = curShelf;
            }
        }

        /// <summary>
        /// Registers every backlight the shelf might show, whatever its current access, so a later
        /// access change only has to switch which one is unlocked. Tool shelves register the split
        /// pair instead of the plain buyBacklight.
        /// </summary>
        private void AddShelfBacklightsToInputManager(ShopShelfBase shelf)
        {
            var shelfData = shelf.shelfData;
            if (HasSplitButtons(shelf))
            {
                _zoneManager.AddBacklight(ZoneName.ShopMain, shelfData.buySplitBacklight);
                _zoneManager.AddBacklight(ZoneName.ShopMain, shelfData.refundSplitBacklight);
            }
            else
            {
                _zoneManager.AddBacklight(ZoneName.ShopMain, shelfData.buyBacklight);
            }
            _zoneManager.AddBacklight(ZoneName.ShopMain, shelfData.lockedBacklight);
            _zoneManager.AddBacklight(ZoneName.ShopMain, shelfData.openBacklight);
        }

        /// <summary>
        /// Gives each of the shelf's backlights the same scroll helper, which the shelf backlight's
        /// Show uses to centre the shelf.
        /// </summary>
        private void SetScrollRectCenterers(ShopShelfBase shelf, ScrollRectHelper centerer)
        {
            var shelfData = shelf.shelfData;
            if (HasSplitButtons(shelf))
            {
                shelfData.buySplitBacklight.centerer = centerer;
                shelfData.refundSplitBacklight.centerer = centerer;
            }
            else
            {
                shelfData.buyBacklight.centerer = centerer;
            }
            shelfData.lockedBacklight.centerer = centerer;
            shelfData.openBacklight.centerer = centerer;
        }

        /// <summary>
        /// For Tool shelves only the buy half of the split pair gets a left route to the tab. The
        /// refund half's left route is not touched here.
        /// </summary>
        private void SetTabRoutes(ShopShelfBase shelf, BaseBacklight tabBacklight)
        {
            var shelfData = shelf.shelfData;
            if (HasSplitButtons(shelf))
            {
                shelfData.buySplitBacklight.route.left = tabBacklight;
            }
            else
            {
                shelfData.buyBacklight.route.left = tabBacklight;
            }
            shelfData.lockedBacklight.route.left = tabBacklight;
            shelfData.openBacklight.route.left = tabBacklight;
        }

        /// <summary>
        /// Two-stage dispatch. The previous shelf's access picks its active backlight, or its split
        /// pair; then the overload or PrevSplit variant picks the current shelf's backlight.
        /// Together they cover all four split and non-split combinations. A null prevShelf means
        /// the current shelf is first, and an access value outside the listed cases leaves the pair
        /// unlinked.
        /// </summary>
        private void SetShelfRoutes(ShopShelfBase curShelf, ShopShelfBase prevShelf)
        {
            if (null == prevShelf)
            {
                return;
            }

            switch (prevShelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    if (HasSplitButtons(prevShelf))
                    {
                        var prevBuy = prevShelf.shelfData.buySplitBacklight;
                        var prevRefund = prevShelf.shelfData.refundSplitBacklight;
                        SetShelfRoutesPrevSplit(curShelf, prevBuy, prevRefund);
                    }
                    else
                    {
                        var prevBacklight = prevShelf.shelfData.buyBacklight;
                        SetShelfRoutes(curShelf, prevBacklight);
                    }
                    break;
                case ItemAccess.Open:
                    SetShelfRoutes(curShelf, prevShelf.shelfData.openBacklight);
                    break;
                case ItemAccess.Locked:
                    SetShelfRoutes(curShelf, prevShelf.shelfData.lockedBacklight);
                    break;
            }
        }

        /// <summary>
        /// Second stage for a previous shelf with a single active backlight: picks the current
        /// shelf's active backlight, or its split pair, by the current shelf's access.
        /// </summary>
        private void SetShelfRoutes(ShopShelfBase curShelf, BaseBacklight prevBacklight)
        {
            switch (curShelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    if (HasSplitButtons(curShelf))
                    {
                        var curBuy = curShelf.shelfData.buySplitBacklight;
                        var curRefund = curShelf.shelfData.refundSplitBacklight;
                        SetShelfRoutesCurSplit(curBuy, curRefund, prevBacklight);
                    }
                    else
                    {
                        var curBacklight = curShelf.shelfData.buyBacklight;
                        SetShelfRoutes(curBacklight, prevBacklight);
                    }
                    break;
                case ItemAccess.Open:
                    SetShelfRoutes(curShelf.shelfData.openBacklight, prevBacklight);
                    break;
                case ItemAccess.Locked:
                    SetShelfRoutes(curShelf.shelfData.lockedBacklight, prevBacklight);
                    break;
            }
        }

        /// <summary>
        /// Second stage for a previous shelf whose active buttons are the split buy and refund
        /// pair.
        /// </summary>
        private void SetShelfRoutesPrevSplit(ShopShelfBase curShelf, BaseBacklight prevBuy, BaseBacklight prevRefund)
        {
            switch (curShelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    if (HasSplitButtons(curShelf))
                    {
                        var curBuy = curShelf.shelfData.buySplitBacklight;
                        var curRefund = curShelf.shelfData.refundSplitBacklight;
                        SetShelfRoutesBothSplit(curBuy, curRefund, prevBuy, prevRefund);
                    }
                    else
                    {
                        var curBacklight = curShelf.shelfData.buyBacklight;
                        SetShelfRoutesPrevSplit(curBacklight, prevBuy, prevRefund);
                    }
                    break;
                case ItemAccess.Open:
                    SetShelfRoutesPrevSplit(curShelf.shelfData.openBacklight, prevBuy, prevRefund);
                    break;
                case ItemAccess.Locked:
                    SetShelfRoutesPrevSplit(curShelf.shelfData.lockedBacklight, prevBuy, prevRefund);
                    break;
            }
        }

        /// <summary>
        /// Two-way link: up from the current backlight leads to the previous one, and down from the
        /// previous one leads back.
        /// </summary>
        private void SetShelfRoutes(BaseBacklight curBacklight, BaseBacklight prevBacklight)
        {
            curBacklight.route.up = prevBacklight;
            prevBacklight.route.down = curBacklight;
        }

        /// <summary>
        /// Both halves of the current split pair go up to the single backlight above, but down from
        /// that backlight lands only on the buy half.
        /// </summary>
        private void SetShelfRoutesCurSplit(BaseBacklight curBuy, BaseBacklight curRefund, BaseBacklight prevBacklight)
        {
            curBuy.route.up = prevBacklight;
            curRefund.route.up = prevBacklight;
            prevBacklight.route.down = curBuy;
        }

        /// <summary>
        /// Up from the single current backlight goes to the buy half above, while down from either
        /// half above lands on it.
        /// </summary>
        private void SetShelfRoutesPrevSplit(BaseBacklight curBacklight, BaseBacklight prevBuy, BaseBacklight prevRefund)
        {
            curBacklight.route.up = prevBuy;
            prevBuy.route.down = curBacklight;
            prevRefund.route.down = curBacklight;
        }

        /// <summary>
        /// Links column by column, buy to buy and refund to refund, so moving vertically between
        /// two split shelves stays in the same column.
        /// </summary>
        private void SetShelfRoutesBothSplit(BaseBacklight curBuy, BaseBacklight curRefund, BaseBacklight prevBuy, BaseBacklight prevRefund)
        {
            curBuy.route.up = prevBuy;
            curRefund.route.up = prevRefund;
            prevBuy.route.down = curBuy;
            prevRefund.route.down = curRefund;
        }

        /// <summary>
        /// A type with no entry is skipped. Otherwise each shelf's tips are refreshed from its own
        /// access and state.
        /// </summary>
        private void UpdateTips(ItemType itemType)
        {
            if (!_shelves.TryGetValue(itemType, out var shelves))
            {
                return;
            }

            for (int iShelf = 0, lenShelf = shelves.Count; iShelf < lenShelf; iShelf++)
            {
                UpdateTips(shelves[iShelf]);
            }
        }

        /// <summary>
        /// Purchase tips are enabled unless the item's state is Using. In the Using branch only the
        /// plain buyBacklight's tip is disabled, even for a Tool shelf. An Open shelf always
        /// enables its open tip, and a Locked shelf disables its locked tip.
        /// </summary>
        private void UpdateTips(ShopShelfBase shelf)
        {
            switch (shelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    if (shelf.state != ItemState.Using)
                    {
                        if (HasSplitButtons(shelf))
                        {
                            shelf.shelfData.buySplitBacklight.EnableTip();
                            shelf.shelfData.refundSplitBacklight.EnableTip();
                        }
                        else
                        {
                            shelf.shelfData.buyBacklight.EnableTip();
                        }
                    }
                    else
                    {
                        shelf.shelfData.buyBacklight.DisableTip();
                    }
                    break;
                case ItemAccess.Open:
                    shelf.shelfData.openBacklight.EnableTip();
                    break;
                case ItemAccess.Locked:
                    shelf.shelfData.lockedBacklight.DisableTip();
                    break;
            }
        }

        /// <summary>
        /// Locks every backlight that does not match the shelf's access, unlocks the matching
        /// one(s), and moves zone focus to it. For split shelves focus lands on the buy half.
        /// </summary>
        private void ShowCurrentBacklight(ShopShelfBase shelf)
        {
            var shelfData = shelf.shelfData;
            switch (shelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    shelfData.openBacklight.Lock();
                    shelfData.lockedBacklight.Lock();
                    if (HasSplitButtons(shelf))
                    {
                        shelfData.buySplitBacklight.Unlock();
                        shelfData.refundSplitBacklight.Unlock();
                        _zoneManager.ShowBacklight(ZoneName.ShopMain, shelfData.buySplitBacklight);
                    }
                    else
                    {
                        shelfData.buyBacklight.Unlock();
                        _zoneManager.ShowBacklight(ZoneName.ShopMain, shelfData.buyBacklight);
                    }
                    break;
                case ItemAccess.Open:
                    if (HasSplitButtons(shelf))
                    {
                        shelfData.buySplitBacklight.Lock();
                        shelfData.refundSplitBacklight.Lock();
                    }
                    else
                    {
                        shelfData.buyBacklight.Lock();
                    }
                    shelfData.lockedBacklight.Lock();
                    shelfData.openBacklight.Unlock();
                    _zoneManager.ShowBacklight(ZoneName.ShopMain, shelfData.openBacklight);
                    break;
                case ItemAccess.Locked:
                    if (HasSplitButtons(shelf))
                    {
                        shelfData.buySplitBacklight.Lock();
                        shelfData.refundSplitBacklight.Lock();
                    }
                    else
                    {
                        shelfData.buyBacklight.Lock();
                    }
                    shelfData.openBacklight.Lock();
                    shelfData.lockedBacklight.Unlock();
                    _zoneManager.ShowBacklight(ZoneName.ShopMain, shelfData.lockedBacklight);
                    break;
            }
        }

        #region Event Subscribtion

        private void Subscribe()
        {
            ShopShelfGenerator.onShelfGenerated += OnShelfGenerated;
            ShopTabSwitcher.onTabOpened += OnTabOpened;
            ItemManager.onShopItemAccessChanged += OnItemAccessChanged;
            ItemManager.onShopItemStateChanged += OnItemStateChanged;
        }

        private void Unsubscribe()
        {
            ShopShelfGenerator.onShelfGenerated -= OnShelfGenerated;
            ShopTabSwitcher.onTabOpened -= OnTabOpened;
            ItemManager.onShopItemAccessChanged -= OnItemAccessChanged;
            ItemManager.onShopItemStateChanged -= OnItemStateChanged;
        }

        /// <summary>
        /// Appends in arrival order. Routes for shelves are only built when Init or an access
        /// change walks this list.
        /// </summary>
        private void OnShelfGenerated(ShopShelfBase shelf)
        {
            _shelves[shelf.type].Add(shelf);
        }

        /// <summary>
        /// The tab is recorded even when its type has no entry. An empty shelf list makes
        /// shelves[0] throw.
        /// </summary>
        private void OnTabOpened(ItemType itemType)
        {
            _openedTab = itemType;
            if (!_shelves.TryGetValue(itemType, out var shelves))
            {
                return;
            }

            var firstShelf = shelves[0];

            BaseBacklight firstBacklight = null;

            switch (firstShelf.access)
            {
                case ItemAccess.New:
                case ItemAccess.Unlocked:
                    if (HasSplitButtons(firstShelf))
                    {
                        firstBacklight = firstShelf.shelfData.buySplitBacklight;
                    }
                    else
                    {
                        firstBacklight = firstShelf.shelfData.buyBacklight;
                    }
                    break;
                case ItemAccess.Locked:
                    firstBacklight = firstShelf.shelfData.lockedBacklight;
                    break;
                case ItemAccess.Open:
                    firstBacklight = firstShelf.shelfData.openBacklight;
                    break;
            }

            // Pressing down from the exit button now leads into the opened tab's first shelf.
            _exitBacklight.route.down = firstBacklight;

            // If any tab backlight is active, focus stays on it and only the routes change. Focus
            // also stays put before Init, while _zoneManager is still null.
            var anActive = false;
            for (int i = 0, len = _tabBacklights.Length; i < len; i++)
            {
                var tabBacklight = _tabBacklights[i];
                tabBacklight.route.right = firstBacklight;
                if (tabBacklight.isActive)
                {
                    anActive = true;
                }
            }

            if (!anActive && null != _zoneManager)
            {
                _zoneManager.ShowBacklight(ZoneName.ShopMain, firstBacklight);
            }
        }

        /// <summary>
        /// The changed shelf's active backlight may be a different object now, so the loop re-links
        /// every neighbouring pair, not just the changed shelf. For example, if the second of three
        /// shelves changes from Locked to Unlocked, the first pair links shelf one to its buy
        /// button and the next pair links that button to shelf three.
        /// </summary>
        private void OnItemAccessChanged(DALRITRO.Items.ShopItem item)
        {
            if (!_shelves.TryGetValue(item.type, out var shelves))
            {
                return;
            }

            ShopShelfBase prevShelf = null;
            for (int iShelf = 0, lenShelf = shelves.Count; iShelf < lenShelf; iShelf++)
            {
                var curShelf = shelves[iShelf];
                if (item.id == curShelf.id)
                {
                    UpdateTips(curShelf);
                    ShowCurrentBacklight(curShelf);
                    // Only when the changed shelf is first in the currently open tab do the exit
                    // and tab routes need the new entry point.
                    if (0 == iShelf && _openedTab == item.type)
                    {
                        var firstBacklight = GetBacklight(curShelf);
                        _exitBacklight.route.down = firstBacklight;
                        for (int i = 0, len = _tabBacklights.Length; i < len; i++)
                        {
                            _tabBacklights[i].route.right = firstBacklight;
                        }
                    }
                }

                SetShelfRoutes(curShelf, prevShelf);
                prevShelf = curShelf;
            }
        }

        /// <summary>
        /// A state change affects only tips. The search stops at the first shelf whose id matches.
        /// </summary>
        private void OnItemStateChanged(DALRITRO.Items.ShopItem item)
        {
            if (!_shelves.TryGetValue(item.type, out var shelves))
            {
                return;
            }

            for (int iShelf = 0, lenShelf = shelves.Count; iShelf < lenShelf; iShelf++)
            {
                var curShelf = shelves[iShelf];
                if (item.id == curShelf.id)
                {
                    UpdateTips(curShelf);
                    break;
                }
            }
        }

        #endregion Event Subscribtion
    }
}
