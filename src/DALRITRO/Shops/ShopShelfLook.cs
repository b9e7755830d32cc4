/*
 * Shelf for look items, behaving like the gear shelf. It has one buy button whose sprites and
 * clickability follow the item state, hides the cost in the Use and Using states, and delegates
 * ordering to ShopItemSortHelper.SortFull.
 */
using DALRITRO.Items;
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DALRITRO.Shops
{
	public class ShopShelfLook : ShopShelfBase
	{
		public sealed override ItemType type => ItemType.Look;

		protected override void InitButtons()
		{
			_shelfData.splitButtonsRoot.SetActive(false);
			_shelfData.buyButtonRoot.SetActive(true);
			// Only the plain buy button is wired, so every press runs the base OnBuyButtonPress,
			// which plays state feedback and asks ItemManager to change the state.
			_shelfData.buyBacklight.button.onClick.AddListener(OnBuyButtonPress);
		}

		protected override void SetState(ItemState state)
		{
			// A state outside these four cases leaves the button unchanged.
			switch (state)
			{
				case ItemState.Buy: OnBuyState(); break;
				case ItemState.CantBuy: OnCantBuyState(); break;
				case ItemState.Use: OnUseState(); break;
				case ItemState.Using: OnUsingState(); break;
			}
		}

		private void OnBuyState()
		{
			var button = _shelfData.buyBacklight.button;
			var container = _shelfData.buttonSprites;

			button.SetSprites(container, ButtonName.Buy);
			button.enabled = true;
		}

		private void OnCantBuyState()
		{
			var button = _shelfData.buyBacklight.button;
			var container = _shelfData.buttonSprites;

			button.SetSprites(container, ButtonName.CantBuy);
			button.enabled = true;
		}

		private void OnUseState()
		{
			var button = _shelfData.buyBacklight.button;
			var container = _shelfData.buttonSprites;

			button.SetSprites(container, ButtonName.Use);
			button.enabled = true;
			// No state here shows the cost again, so it stays hidden after later state changes.
			_shelfData.costObject.SetActive(false);
		}

		private void OnUsingState()
		{
			var button = _shelfData.buyBacklight.button;
			var container = _shelfData.buttonSprites;

			button.SetSprites(container, ButtonName.Using);
			button.enabled = false;
			_shelfData.costObject.SetActive(false);
		}

		public static List<ShopItem> Sort(List<ShopItem> unsorted)
		{
			return ShopItemSortHelper.SortFull(unsorted);
		}
	}
}
