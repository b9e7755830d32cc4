/*
 * Runs a tool shelf in the shop. It replaces the single buy button with a split buy and refund
 * pair and shows the owned amount in a corner badge. The buttons swap sprites according to the buy
 * state and the owned amount. Hover, select and press states on each half move the shelf shadows.
 * The amount stays current by listening to item amount changes while subscribed.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public class ShopShelfTool : ShopShelfBase
    {
        public sealed override ItemType type => ItemType.Tool;

        public override void Init(ShopItem item)
        {
            base.Init(item);
            // The amount is shown only for items that are not closed.
            if (ItemAccess.Closed != item.access)
            {
                SetAmount(item.amount);
            }
        }

        #region Buttons

        protected override void InitButtons()
        {
            // The split pair replaces the single buy button, and its halves run buy and refund.
            _shelfData.buyButtonRoot.SetActive(false);
            _shelfData.splitButtonsRoot.SetActive(true);
            _shelfData.buySplitBacklight.button.onClick.AddListener(OnBuyButtonPress);
            _shelfData.refundSplitBacklight.button.onClick.AddListener(OnShelfRefundButtonPress);
        }

        #endregion Buttons

        #region State

        protected override void SetState(ItemState state)
        {
            // Only CantBuy and Buy change the buy sprite, and any other state leaves the sprite as
            // it was.
            switch (state)
            {
                case ItemState.CantBuy: OnCantBuyState(); break;
                case ItemState.Buy: OnBuyState(); break;
            }
        }

        private void OnBuyState()
        {
            UIButtonHelper.SetSprites(_shelfData.buySplitBacklight.button,
                                      _shelfData.buttonSprites,
                                      ButtonName.BuySplitted);
        }

        private void OnCantBuyState()
        {
            UIButtonHelper.SetSprites(_shelfData.buySplitBacklight.button,
                                      _shelfData.buttonSprites,
                                      ButtonName.CantBuySplitted);
        }

        #endregion State

        #region Subscription

        protected override void Subscribe()
        {
            base.Subscribe();

            SubscribeButtons();
            ItemManager.onItemAmountChanged += OnItemAmountChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            UnsubscribeButtons();
            ItemManager.onItemAmountChanged -= OnItemAmountChanged;
        }

        private void SubscribeButtons()
        {
            // Shadows are optional on the shelf data. With no full shadow, the state helpers are
            // never used.
            if (null == _shelfData.fullShadow) { return; }

            _shelfData.buySplitStateHelper.onStateChanged += OnBuySplitButtonStateChanged;
            _shelfData.refundSplitStateHelper.onStateChanged += OnRefundSplitButtonStateChanged;
        }

        private void UnsubscribeButtons()
        {
            // The same guard as in SubscribeButtons. Each helper is also checked, so unsubscribing
            // cannot touch a missing helper.
            if (null == _shelfData.fullShadow) { return; }

            if (null != _shelfData.buySplitStateHelper)
            {
                _shelfData.buySplitStateHelper.onStateChanged -= OnBuySplitButtonStateChanged;
            }
            if (null != _shelfData.refundSplitStateHelper)
            {
                _shelfData.refundSplitStateHelper.onStateChanged -= OnRefundSplitButtonStateChanged;
            }
        }

        private void OnBuySplitButtonStateChanged(UIButtonStateHelper.State state)
        {
            switch (state)
            {
                // Hovering or selecting the buy half shows the full shadow and hides the refund
                // half's shadow, and pressing it does the reverse. States other than these leave
                // the shadows unchanged.
                case UIButtonStateHelper.State.Pointered:
                case UIButtonStateHelper.State.Selected:
                    _shelfData.fullShadow.SetActive(true);
                    _shelfData.refundSplitShadow.SetActive(false);
                    break;
                case UIButtonStateHelper.State.Pressed:
                    _shelfData.fullShadow.SetActive(false);
                    _shelfData.refundSplitShadow.SetActive(true);
                    break;
            }
        }

        private void OnRefundSplitButtonStateChanged(UIButtonStateHelper.State state)
        {
            switch (state)
            {
                // This mirrors the buy handler, but it toggles the buy half's shadow instead.
                case UIButtonStateHelper.State.Pointered:
                case UIButtonStateHelper.State.Selected:
                    _shelfData.fullShadow.SetActive(true);
                    _shelfData.buySplitShadow.SetActive(false);
                    break;
                case UIButtonStateHelper.State.Pressed:
                    _shelfData.fullShadow.SetActive(false);
                    _shelfData.buySplitShadow.SetActive(true);
                    break;
            }
        }

        private void OnItemAmountChanged(ItemBase changedItem)
        {
            // Shelves that are not accessible ignore amount changes.
            if (!isAccessible) { return; }

            // Items are matched by id, so only this shelf's item updates it.
            if (_item.id == changedItem.id)
            {
                SetAmount(changedItem.amount);
            }
        }

        private void SetAmount(int amount)
        {
            // A positive amount shows the number and enables refund, so 3 shows "3" with the
            // Refund sprite. Zero or less hides the corner and uses the CantRefund sprite.
            if (amount > 0)
            {
                ShowAmountCorner(amount);
                SetRefundButtonState(ButtonName.Refund);
                return;
            }
            HideAmountCorner();
            SetRefundButtonState(ButtonName.CantRefund);
        }

        private void ShowAmountCorner(int amount)
        {
            _shelfData.amountText.text = amount.ToString();
            _shelfData.amountObject.SetActive(true);
        }

        private void HideAmountCorner()
        {
            _shelfData.amountObject.SetActive(false);
        }

        private void SetRefundButtonState(ButtonName name)
        {
            UIButtonHelper.SetSprites(_shelfData.refundSplitBacklight.button,
                                      _shelfData.buttonSprites,
                                      name);
        }

        #endregion Subscription

        #region Input

        protected virtual void OnShelfRefundButtonPress()
        {
            // RefundShopItem reports success, and that choice selects between the refund sound and
            // the cannot-refund sound.
            if (ItemManager.I.RefundShopItem(_item))
            {
                _shelfData.refundSound.Play();
            }
            else
            {
                _shelfData.cantRefundSound.Play();
            }
        }

        #endregion Input

        /// <summary>
        /// Tools use the simple sort order from ShopItemSortHelper.
        /// </summary>
        public static System.Collections.Generic.List<ShopItem> Sort(System.Collections.Generic.List<ShopItem> unsorted)
            => ShopItemSortHelper.SortSimple(unsorted);
    }
}
