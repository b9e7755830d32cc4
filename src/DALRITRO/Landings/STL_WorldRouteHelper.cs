/*
 * Wires the directional navigation between backlight objects, depending on whether any pets are
 * unlocked. With pets, the pet bag sits between the inventory bag and the callboard; without pets,
 * the inventory bag leads left straight to the callboard. Both layouts send down to the repair
 * box. Links are only assigned, so calling SetAll again rewires the inventory bag's left link.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_WorldRouteHelper : MonoBehaviour
    {
        [SerializeField] BaseBacklight _inventoryBagBacklight = default;
        [SerializeField] BaseBacklight _petInventoryBagBacklight = default;
        [SerializeField] BaseBacklight _repairBoxBacklight = default;
        [SerializeField] BaseBacklight _callboardBacklight = default;

        public void SetAll()
        {
            if(PM.I.hasUnlockedPets)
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
            _inventoryBagBacklight.route.left       = _petInventoryBagBacklight;
            _inventoryBagBacklight.route.down       = _repairBoxBacklight;
            _petInventoryBagBacklight.route.right   = _inventoryBagBacklight;
            _petInventoryBagBacklight.route.left    = _callboardBacklight;
            _petInventoryBagBacklight.route.down    = _repairBoxBacklight;
        }

        private void SetWithoutPetBag()
        {
            _inventoryBagBacklight.route.left       = _callboardBacklight;
            _inventoryBagBacklight.route.down       = _repairBoxBacklight;
        }
    }
}
