/*
 * Inventory slot that exposes its badge; pressing it opens the travel book through the art tab,
 * but only while the slot reports itself accessible.
 */
using UnityEngine;

namespace TravelBook
{
    public class TravelBookSlot : InventoryBacklightSlot
    {
        public Badge badge => _badge;
        [SerializeField] private Badge _badge;

        [SerializeField] private InventoryArtTab _artTab;

        public void OnPress()
        {
            if (isAccessible)
            {
                _artTab.OpenTravelBook();
            }
        }
    }
}
