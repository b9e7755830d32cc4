using DALRITRO.Items;
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Shops
{
	public class ShopShelfGenerator : MonoBehaviour
	{
		protected delegate List<ShopItem> Sort(List<ShopItem> items);

		public static event Action<ShopShelfBase> onShelfGenerated;

		[SerializeField]
		private GameObject _prefab;

		[SerializeField]
		private Transform[] _parents;

		/// <summary>
		/// One shared static list is reused by every Generate call; the sort result must not be
		/// kept past the call, since the next item type clears it.
		/// </summary>
		private static readonly List<ShopItem> _tempItems = new List<ShopItem>(ShopManager.kMaxItemCount);

		public virtual void Generate()
		{
			// Query all items, create game objects with their respective shelf MB for their type
			var items = ItemManager.I.GetShopItems();
			Generate<ShopShelfTool>(items, ItemType.Tool, ShopShelfTool.Sort);
			Generate<ShopShelfGear>(items, ItemType.Gear, ShopShelfGear.Sort);
			Generate<ShopShelfLook>(items, ItemType.Look, ShopShelfLook.Sort);
		}

		protected void Generate<T>(IEnumerable<ShopItem> items, ItemType itemType, Sort sort) where T : ShopShelfBase
		{
			// Temp list to store items of this type
			_tempItems.ClearIfNotEmpty();

			foreach (var item in items)
			{
				if (item.type == itemType)
				{
					_tempItems.Add(item);
				}
			}

			// Sort the items of this type
			var sortedItems = sort(_tempItems);

			// Bucket these items onto a prefab with its respective shelf type
			var itemParent = _parents[(int)itemType];
			for (int i = 0, count = sortedItems.Count; i < count; ++i)
			{
				// The shelf component is added at runtime, so the prefab only carries
				// ShopShelfData and not a shelf type.
				T shelf = Instantiate(_prefab, itemParent, false).AddComponent<T>();
				shelf.Init(sortedItems[i]);
				onShelfGenerated.InvokeSafe(shelf);
			}
		}
	}
}
