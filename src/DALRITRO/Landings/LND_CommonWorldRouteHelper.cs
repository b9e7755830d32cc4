/*
 * Links the landing UI's backlight highlights for directional navigation, choosing a layout by
 * whether any pet is unlocked. With pets, the pet bag sits left of the inventory bag and leads on
 * left to the callboard, with down going to the shop from both bags. Without pets, the inventory
 * bag's left and down both go to the shop.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_CommonWorldRouteHelper : MonoBehaviour
    {
        [SerializeField] private BaseBacklight _inventoryBagBacklight;
        [SerializeField] private BaseBacklight _petInventoryBagBacklight;
        [SerializeField] private BaseBacklight _shopBacklight;
        [SerializeField] private BaseBacklight _callboardBacklight;

        public void SetAll()
        {
            if (PetManager.I.hasUnlockedPets)
            {
                SetWithPetBag();
            }
            else
            {
                SetWithoutPetBag();
            }
        }

        private void SetWithPetBag()
        {
            _inventoryBagBacklight.route.left = _petInventoryBagBacklight;
            _inventoryBagBacklight.route.down = _shopBacklight;

            _petInventoryBagBacklight.route.right = _inventoryBagBacklight;
            _petInventoryBagBacklight.route.left = _callboardBacklight;
            _petInventoryBagBacklight.route.down = _shopBacklight;
        }

        /// <summary>
        /// The pet bag's own links are left as they were, since that bag is not reached from the
        /// inventory bag in this layout.
        /// </summary>
        private void SetWithoutPetBag()
        {
            _inventoryBagBacklight.route.left = _shopBacklight;
            _inventoryBagBacklight.route.down = _shopBacklight;
        }
    }
}
