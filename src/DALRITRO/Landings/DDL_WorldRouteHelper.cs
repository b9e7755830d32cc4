/*
 * Sets up how selection moves between the highlights of this landing's world zone. SetAll links
 * the inventory bag to its neighbours and places the pet bag between the bag and the callboard
 * only when pets are unlocked. SetTombOnly strips the zone down so the tomb is the only highlight
 * left.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_WorldRouteHelper : MonoBehaviour
    {
        [SerializeField] private InputZoneManager _zoneManager;
        [SerializeField] private BaseBacklight _inventoryBagBacklight;
        [SerializeField] private BaseBacklight _petInventoryBagBacklight;
        [SerializeField] private BaseBacklight _callboardBacklight;
        [SerializeField] private BaseBacklight _repairBoxBacklight;
        [SerializeField] private BaseBacklight _shopBacklight;
        [SerializeField] private BaseBacklight _mailboxBacklight;
        [SerializeField] private BaseBacklight _pointerBacklight;

        [SerializeField] private BaseBacklight _tombBacklight;


        public void SetAll()
        {
            if (UnityAutoSingleton<PetManager>.I.hasUnlockedPets)
            {
                SetWithPetBag();
            }
            else
            {
                SetWithoutPetBag();
            }
        }


        /// <summary>
        /// With the pet bag, left from the bag goes to the pet bag, right from the pet bag returns
        /// to the bag, and both left and down from the pet bag reach the callboard. Down from the
        /// bag goes to the repair box in both layouts.
        /// </summary>
        private void SetWithPetBag()
        {
            _inventoryBagBacklight.route.left = _petInventoryBagBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;

            _petInventoryBagBacklight.route.right = _inventoryBagBacklight;
            _petInventoryBagBacklight.route.left = _callboardBacklight;
            _petInventoryBagBacklight.route.down = _callboardBacklight;
        }

        private void SetWithoutPetBag()
        {
            _inventoryBagBacklight.route.left = _callboardBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;
        }


        /// <summary>
        /// Each of the seven other highlights is locked, loses its routes and is removed from the
        /// World zone. The tomb is then unlocked, given no routes, added to the zone and shown, so
        /// it is the one highlight left to select.
        /// </summary>
        public void SetTombOnly()
        {
            _shopBacklight.Lock();
            _shopBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _shopBacklight);

            _callboardBacklight.Lock();
            _callboardBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _callboardBacklight);

            _repairBoxBacklight.Lock();
            _repairBoxBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _repairBoxBacklight);

            _inventoryBagBacklight.Lock();
            _inventoryBagBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _inventoryBagBacklight);

            _petInventoryBagBacklight.Lock();
            _petInventoryBagBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _petInventoryBagBacklight);

            _mailboxBacklight.Lock();
            _mailboxBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _mailboxBacklight);

            _pointerBacklight.Lock();
            _pointerBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _pointerBacklight);

            _tombBacklight.Unlock();
            _tombBacklight.route.Clear();
            _zoneManager.AddBacklight(ZoneName.World, _tombBacklight);
            _zoneManager.ShowBacklight(ZoneName.World, _tombBacklight);
        }
    }
}
