/*
 * Three orderings of a shop item list, each returning a new list and leaving the input untouched.
 */
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Items;
using UnityEngine;

namespace DALRITRO.Shops
{
    public static class ShopItemSortHelper
    {
        public static List<ShopItem> SortSimple(List<ShopItem> unsorted)
        {
            // OrderBy is stable and false sorts before true, so Open items move to the front in
            // their original order. Then the first Unlocked or New item is swapped into index 0.
            // Example: [Locked A, Open B, Unlocked C] becomes [B, A, C], then [C, A, B].
            var sorted = unsorted.OrderBy(o => ItemAccess.Open != o.access).ToList();

            for (int iShelf = 0, lenUnsorted = sorted.Count; iShelf < lenUnsorted; iShelf++)
            {
                var item = sorted[iShelf];
                if (ItemAccess.Unlocked == item.access || ItemAccess.New == item.access)
                {
                    var firstShelf = sorted[0];
                    sorted[0] = item;
                    sorted[iShelf] = firstShelf;
                    break;
                }
            }

            return sorted;
        }

        /// <summary>
        /// Result: the lowest-order Unlocked item, then Open, New and the remaining Unlocked by
        /// order, then Locked in input order. Items with any other access value are dropped.
        /// </summary>
        public static List<ShopItem> SortFull(List<ShopItem> unsorted)
        {
            var sorted = new List<ShopItem>(unsorted.Count);
            var unlocked = unsorted.Where(o => o.access == ItemAccess.Unlocked).OrderBy(o => o.order).ToList();
            var open = unsorted.Where(o => o.access == ItemAccess.Open).OrderBy(o => o.order);
            var news = unsorted.Where(o => o.access == ItemAccess.New).OrderBy(o => o.order);
            var locked = unsorted.Where(o => o.access == ItemAccess.Locked);

            if (unlocked.Count > 0)
            {
                sorted.Add(unlocked[0]);
                sorted.AddRange(open);
                sorted.AddRange(news);
                sorted.AddRange(unlocked.Skip(1));
                sorted.AddRange(locked);
            }
            else
            {
                sorted.AddRange(open);
                sorted.AddRange(news);
                sorted.AddRange(locked);
            }

            return sorted;
        }

        /// <summary>
        /// Stable sort, so items with equal order keep their input order.
        /// </summary>
        public static List<ShopItem> SortByOrder(List<ShopItem> unsorted)
        {
            return unsorted.OrderBy(o => o.order).ToList();
        }
    }
}
