/*
 * Wires directional navigation between landing backlights. The layout depends on whether
 * PetManager reports any unlocked pets, and RML_Manager reapplies it after the goat unlock.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_WorldRouteHelper : MonoBehaviour {

        [SerializeField] private BaseBacklight _inventoryBagBacklight = default;
        [SerializeField] private BaseBacklight _petInventoryBagBacklight = default;
        [SerializeField] private BaseBacklight _shopBacklight = default;
        [SerializeField] private BaseBacklight _repairBoxBacklight = default;

        public void SetAll() {
            if (PetManager.I.hasUnlockedPets) {
                SetWithPetBag();
                return;
            }

            SetWithoutPetBag();
        }

        /// <summary>
        /// The pet bag sits left of the inventory bag, and right leads back. Both its left and its
        /// down lead to the shop.
        /// </summary>
        private void SetWithPetBag() {
            _inventoryBagBacklight.route.left = _petInventoryBagBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;
            _petInventoryBagBacklight.route.right = _inventoryBagBacklight;
            _petInventoryBagBacklight.route.left = _shopBacklight;
            _petInventoryBagBacklight.route.down = _shopBacklight;
        }

        /// <summary>
        /// The inventory bag's left goes straight to the shop. Routes set earlier on the pet bag's
        /// backlight are not cleared.
        /// </summary>
        private void SetWithoutPetBag() {
            _inventoryBagBacklight.route.left = _shopBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;
        }
    }
}
