/*
 * Pulls the active shop tab's scroll view down a fixed distance, with a sound, when a backlight on
 * a generated shelf has no route below it. Shelf generation and tab switching reach it through
 * static events, which are subscribed in Awake and removed in OnDestroy. Each generated shelf adds
 * its five backlight ids to one shared set, and each opened tab picks which serialized puller is
 * current. Callers use PullIfBottomShelf, passing a backlight.
 */
using System.Collections.Generic;

using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class ShopBottomShelfPuller : MonoBehaviour
    {
        [SerializeField]
        BaseGameUIAudioClipPreset _pullSound;

        [SerializeField]
        ScrollRectPuller[] _scrollRects;

        /// <summary>
        /// Starts as the first entry because Init opens the Tool tab, and is replaced on every
        /// tab-open event.
        /// </summary>
        ScrollRectPuller _currentScrollRectData;

        HashSet<int> _shelfIds;

        //====================================
        // MonoBehaviour
        //====================================

        void Awake()
        {
            Init();
            // Init runs first so the id set exists before any shelf event can reach
            // OnShelfGenerated.
            Subscribe();
        }

        void OnDestroy()
        {
            // Removing the handlers matters because the static events would otherwise keep a
            // reference to this destroyed component and go on invoking it.
            Unsubscribe();
        }

        void Init()
        {
            _shelfIds = new HashSet<int>();

            OnTabOpened(ItemType.Tool);
        }

        //====================================
        // Public
        //====================================

        public void PullIfBottomShelf(BaseBacklight backlight)
        {
            // Both checks must pass: the backlight belongs to a generated shelf, and its route has
            // no neighbour below it.
            if (_shelfIds.Contains(backlight.id) && null == backlight.route.down)
            {
                _currentScrollRectData.PullDown();
                _pullSound.Play();
            }
        }

        //====================================
        // Private
        //====================================

        void Subscribe()
        {
            ShopShelfGenerator.onShelfGenerated += OnShelfGenerated;
            ShopTabSwitcher.onTabOpened += OnTabOpened;
        }

        void Unsubscribe()
        {
            ShopShelfGenerator.onShelfGenerated -= OnShelfGenerated;
            ShopTabSwitcher.onTabOpened -= OnTabOpened;
        }

        void OnShelfGenerated(ShopShelfBase shelf)
        {
            ShopShelfData shelfData = shelf.shelfData;
            // Ids from every shelf of every tab share this one set, and adding an id already
            // present does nothing.
            _shelfIds.Add(shelfData.buyBacklight.id);
            _shelfIds.Add(shelfData.buySplitBacklight.id);
            _shelfIds.Add(shelfData.refundSplitBacklight.id);
            _shelfIds.Add(shelfData.openBacklight.id);
            _shelfIds.Add(shelfData.lockedBacklight.id);
        }

        void OnTabOpened(ItemType tabType)
        {
            // Index 0 serves Tool and any other type, 1 serves Gear and 2 serves Look, so the
            // serialized array needs at least three entries once Look can open.
            switch (tabType)
            {
            case ItemType.Look: _currentScrollRectData = _scrollRects[2]; break;
            case ItemType.Gear: _currentScrollRectData = _scrollRects[1]; break;
            default: _currentScrollRectData = _scrollRects[0]; break;
            }
        }

        //====================================
        // ScrollRectPuller
        //====================================

        [System.Serializable]
        class ScrollRectPuller
        {
            [SerializeField]
            ScrollRectHelper _scrollRectHelper;

            public void PullDown()
            {
                // Pulls 35 units past the content's height over 0.15 seconds, as worked through in
                // ScrollRectHelper.PullContentVertically.
                _scrollRectHelper.PullContentVertically(35, 0.15f);
            }
        }
    }
}
