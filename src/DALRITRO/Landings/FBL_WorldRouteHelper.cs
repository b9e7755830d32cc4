/*
 * Sets which backlight lies left of, right of or below another, so that navigation between the
 * landing's interactable objects skips the pet bag while no pets are unlocked.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
public class FBL_WorldRouteHelper : MonoBehaviour
{
    [SerializeField]
    private BaseBacklight _inventoryBagBacklight;

    [SerializeField]
    private BaseBacklight _petInventoryBagBacklight;

    [SerializeField]
    private BaseBacklight _repairBoxBacklight;

    [SerializeField]
    private BaseBacklight _callboardBacklight;

    [SerializeField]
    private BaseBacklight _shopBacklight;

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

    void SetWithPetBag()
    {
        // With pets, the pet bag sits between the inventory bag and the shop, and moving down from
        // the pet bag reaches the callboard.
        _inventoryBagBacklight.route.left       = _petInventoryBagBacklight;
        _inventoryBagBacklight.route.down       = _repairBoxBacklight;
        _petInventoryBagBacklight.route.right   = _inventoryBagBacklight;
        _petInventoryBagBacklight.route.left    = _shopBacklight;
        _petInventoryBagBacklight.route.down    = _callboardBacklight;
    }

    void SetWithoutPetBag()
    {
        // Without pets, moving left from the inventory bag goes straight to the shop.
        _inventoryBagBacklight.route.left   = _shopBacklight;
        _inventoryBagBacklight.route.down   = _repairBoxBacklight;
    }
}
}
