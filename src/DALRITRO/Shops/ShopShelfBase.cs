/*
 * Base behaviour for a shelf showing one shop item. Init stores the item, fetches the sibling
 * ShopShelfData, subscribes to ItemManager events, then either shows the locked overlay or fills
 * in the item model, name, cost, buttons and state. Subclasses supply the button wiring and
 * per-state visuals through InitButtons and SetState. A buy press plays feedback for the current
 * state, then asks ItemManager to alter the state, and the resulting state-change event comes back
 * through OnItemStateChanged to SetState. Money changes make ItemManager recompute the buy state
 * of accessible shelves.
 */
using Localization;
using DALRITRO.Items;
using DALRITRO.Utilities;
using System.Diagnostics;
using UnityEngine;

namespace DALRITRO.Shops
{
	public abstract class ShopShelfBase : MonoBehaviour
	{
		protected ShopItem _item;
		protected ShopShelfData _shelfData;

		public int id => _item.id;
		public abstract ItemType type { get; }

		public ItemState state => _item.state;
		public virtual ItemAccess access => _item.access;
		public ShopShelfData shelfData => _shelfData;

		protected bool isAccessible => ItemAccess.None != access;


		protected void OnDestroy()
		{
			Unsubscribe();
		}

		public virtual void Init(ShopItem item)
		{
			ThrowIf.Argument.IsNull(item, nameof(item));

			_item = item;

			CaptureShelfData();

			// Subscribing happens before the locked early return, so locked shelves still receive
			// both events but ignore them through isAccessible; OnDestroy unsubscribes in either
			// case.
			Subscribe();

			if (ItemAccess.None == access)
			{
				_shelfData.lockedShelfObject.SetActive(true);
				return;
			}
			else if (ItemAccess.Open == access)
			{
				_shelfData.newCornerObject.SetActive(true);
				_shelfData.open.Init(item.id);
			}
			else if (ItemAccess.New == access)
			{
				_shelfData.newCornerObject.SetActive(true);
			}

			InstantiateItem();
			SetName();
			SetCost();
			InitButtons();
			SetState(item.state);
		}


		protected abstract void SetState(ItemState state);
		protected abstract void InitButtons();

		protected virtual void OnBuyButtonPress()
		{
			switch (_item.state)
			{
				case ItemState.Buy: OnBeforeBuyButtonPressBuyState(); break;
				case ItemState.CantBuy: OnBeforeBuyButtonPressCantBuyState(); break;
				case ItemState.Use: OnBeforeBuyButtonPressUseState(); break;
			}

			ItemManager.I.AlterShopItemState(_item.id);
		}

		private void OnBeforeBuyButtonPressBuyState()
		{
			_shelfData.buySound.Play();
		}

		private void OnBeforeBuyButtonPressCantBuyState()
		{
			_shelfData.cantBuySound.Play();

			// The puncher that shakes shows why buying failed: the amount when the item is already
			// at its maximum, otherwise the cost.
			if (ItemManager.I.IsMaxAmount(_item))
			{
				_shelfData.amountPuncher.Punch();
			}
			else
			{
				_shelfData.costPuncher.Punch();
			}
		}

		private void OnBeforeBuyButtonPressUseState()
		{
			_shelfData.equipSound.Play();
		}

		protected virtual void CaptureShelfData()
		{
			_shelfData = GetComponent<ShopShelfData>();
		}

		private void InstantiateItem()
		{
			// With no prefab, the shelf shows no item model.
			if (null == _item.prefab)
			{
				return;
			}

			Instantiate(_item.prefab, _shelfData.itemParent);
		}

		private void SetName()
		{
			_shelfData.nameLocalizable.Refresh(_item.localizationKey);
		}

		private void SetCost()
		{
			_shelfData.costText.text = _item.cost.ToString();
		}

		private void OnMoneyAmountChanged(int money)
		{
			if (!isAccessible)
			{
				return;
			}

			ItemManager.I.UpdateShopItemBuyState(_item);
		}

		private void OnItemStateChanged(ShopItem changedItem)
		{
			if (!isAccessible)
			{
				return;
			}

			if (_item.id == changedItem.id)
			{
				SetState(changedItem.state);
			}
		}

		[Conditional("UNITY_EDITOR")]
		private void SetRootGameObjectName(string localizationKey)
		{
			name = LocalizationManager.I.GetString(localizationKey);
		}

		protected virtual void Subscribe()
		{
			ItemManager.onMoneyAmountChanged += OnMoneyAmountChanged;
			ItemManager.onShopItemStateChanged += OnItemStateChanged;
		}

		protected virtual void Unsubscribe()
		{
			ItemManager.onMoneyAmountChanged -= OnMoneyAmountChanged;
			ItemManager.onShopItemStateChanged -= OnItemStateChanged;
		}
	}
}
