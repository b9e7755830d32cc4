/*
 * Switches between the shop's item tabs, where each tab is found by casting its ItemType to an
 * index into _tabs, so the array order must match the enum values. Init hides the gear and look
 * roots, force-opens the tool tab, enables badges and subscribes to access changes. Every
 * successful open closes the previous tab, resets the scroll to the top, sets the title sprite,
 * records the index and raises onTabOpened. OnDestroy removes the subscription from the static
 * event.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Items;
using DALRITRO.Math;
using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class ShopTabSwitcher : MonoBehaviour
    {
        [Serializable]
        protected class Tab
        {
            public ItemType tabType;
            public GameObject root;
            public ScrollRect scrollRect;
            public ScrollRectHelper centerOn;
            public Animator animator;
            public GameObject frame;
            public Sprite titleSprite;
            [Optional]
            public Badge badge;
        }

        private const float kDefaultScrollRectVerticalPosition = 1f;
        /// <summary>
        /// Each tab's animator receives this bool, true on open and false on close.
        /// </summary>
        private static readonly int kIsOpenedBoolHash = Animator.StringToHash("IsOpened");

        [SerializeField]
        private BaseGameUIAudioClipPreset _tabSound = null;
        [SerializeField, Optional]
        private Image _titleImage = null;
        [SerializeField]
        private Tab[] _tabs = null;

        /// <summary>
        /// Index of the open tab. It starts at 0, and OpenTab reads it to find the tab to close.
        /// </summary>
        private int _id = default;
        private ItemManager _itemManager = default;

        public static event Action<ItemType> onTabOpened;

        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init()
        {
            _itemManager = ItemManager.I;
            EnableBadges();
            DisableTabRoot(ItemType.Gear);
            DisableTabRoot(ItemType.Look);
            // Force makes the tool tab open even if it is already active and at the top, so the
            // title and the event are still set at start.
            OpenTab(ItemType.Tool, true);
            Subscribe();
        }

        public void OpenNextTab()
        {
            // Steps from the current index with MathExt over the tab count and casts the result
            // back to a tab type.
            int id = MathExt.Next(_id, _tabs.Length);
            if (OpenTab((ItemType)id))
            {
                _tabSound.Play();
            }
        }

        public void OpenPrevTab()
        {
            int id = MathExt.Prev(_id, _tabs.Length);
            if (OpenTab((ItemType)id))
            {
                _tabSound.Play();
            }
        }

        private bool OpenTab(ItemType tabType, bool force = false)
        {
            var id = (int)tabType;
            // A tab is closed only when a different tab is requested. Reopening the same tab keeps
            // it active.
            if (_id != id)
            {
                Tab currentTab = _tabs[_id];
                CloseTab(currentTab);
            }

            Tab tab = _tabs[id];
            // A refused open stops here, before the title, the index and the event change.
            if (!OpenTab(tab, force)) { return false; }

            SetTitleSprite(tab.titleSprite);

            _id = id;
            onTabOpened.InvokeSafe(tabType);
            return true;
        }

        private bool OpenTab(Tab tab, bool force)
        {
            // Without force, an open tab already scrolled to the top is refused. Pressing it again
            // with the scroll at 0.4, for example, reopens it: the view scrolls back to 1, the
            // sound plays and the event fires.
            if (!force && tab.root.activeSelf && 1f == tab.scrollRect.verticalNormalizedPosition)
            {
                return false;
            }
            tab.root.SetActive(true);
            tab.animator.SetBool(kIsOpenedBoolHash, true);
            tab.frame.SetActive(true);
            tab.scrollRect.verticalNormalizedPosition = kDefaultScrollRectVerticalPosition;
            return true;
        }

        private void CloseTab(Tab tab)
        {
            tab.animator.SetBool(kIsOpenedBoolHash, false);
            tab.frame.SetActive(false);
            // Stopping any remaining scroll motion before hiding keeps it from carrying over when
            // the tab is shown again.
            tab.scrollRect.StopMovement();
            tab.root.SetActive(false);
        }

        private void DisableTabRoot(ItemType tabType) => _tabs[(int)tabType].root.SetActive(false);

        public void SetTitleSprite(Sprite titleSprite)
        {
            if (null != _titleImage)
            {
                _titleImage.sprite = titleSprite;
            }
        }

        #region Tab Buttons

        public void ButtonTool()
        {
            if (OpenTab(ItemType.Tool))
            {
                _tabSound.Play();
            }
        }

        public void ButtonGear()
        {
            if (OpenTab(ItemType.Gear))
            {
                _tabSound.Play();
            }
        }

        public void ButtonLook()
        {
            if (OpenTab(ItemType.Look))
            {
                _tabSound.Play();
            }
        }

        #endregion Tab Buttons

        #region Badges

        private void EnableBadges()
        {
            for (int i = 0, count = _tabs.Length; i < count; i++)
            {
                Tab tab = _tabs[i];
                // A badge lights at start only on tabs that have one and whose type has open
                // items.
                if (null != tab.badge && _itemManager.HasOpenItems(tab.tabType))
                {
                    tab.badge.Enable();
                }
            }
        }

        private void OnItemAccessChanged(ShopItem item)
        {
            // Only changes whose access is New are considered, and the tab is looked up by the
            // item's type.
            if (ItemAccess.New == item.access)
            {
                // turn off badge on tab if no more new items are present on it
                Tab tab = _tabs[(int)item.type];
                if (null != tab.badge && !_itemManager.HasOpenItems(tab.tabType))
                {
                    tab.badge.Disable();
                }
            }
        }

        #endregion Badges

        #region Subscribe/Unsubscribe

        /// <summary>
        /// Subscribes to a static event, so Unsubscribe in OnDestroy is needed to drop this object
        /// from it.
        /// </summary>
        private void Subscribe()
        {
            ItemManager.onShopItemAccessChanged += OnItemAccessChanged;
        }

        private void Unsubscribe()
        {
            ItemManager.onShopItemAccessChanged -= OnItemAccessChanged;
        }

        #endregion Subscribe/Unsubscribe
    }
}
