/*
 * Links the inventory bag's highlight to its neighbours for selection moves, choosing the layout
 * by whether any pets are unlocked.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_WorldRouteHelper : MonoBehaviour
    {
        [SerializeField] private BaseBacklight _inventoryBagBacklight;
        [SerializeField] private BaseBacklight _petInventoryBagBacklight;
        [SerializeField] private BaseBacklight _repairBoxBacklight;
        [SerializeField] private BaseBacklight _callboardBacklight;
        [SerializeField] private BaseBacklight _shopBacklight;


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
        /// With pets, the pet bag sits to the left of the bag: right returns to the bag, left
        /// reaches the shop and down reaches the callboard. Without pets, left from the bag goes
        /// straight to the shop. Down from the bag goes to the repair box either way.
        /// </summary>
        private void SetWithPetBag()
        {
            _inventoryBagBacklight.route.left = _petInventoryBagBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;

            _petInventoryBagBacklight.route.right = _inventoryBagBacklight;
            _petInventoryBagBacklight.route.left = _shopBacklight;
            _petInventoryBagBacklight.route.down = _callboardBacklight;
        }

        private void SetWithoutPetBag()
        {
            _inventoryBagBacklight.route.left = _shopBacklight;
            _inventoryBagBacklight.route.down = _repairBoxBacklight;
        }
    }
}
