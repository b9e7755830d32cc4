/*
 * Adds a serialized backlight, exposed read-only, to the inventory slot base.
 */
using UnityEngine;

public abstract class InventoryBacklightSlot : InventorySlotBase
{
    [SerializeField]
    private BaseBacklight _backlight = default;

    public BaseBacklight backlight
    {
        get
        {
            return _backlight;
        }
    }
}
