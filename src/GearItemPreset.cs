/*
 * Shop item preset for a car's gear: it adds a car name and a probability to the shop preset data
 * and reports its type as Gear.
 */
using UnityEngine;

using DALRITRO.Items;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Gear/GearItemPreset")]
public class GearItemPreset : ShopItemPreset
{
    [Header("GearItemPreset")]
    [SerializeField]
    private CarNameStableEnum _carName;

    [SerializeField]
    private float _probability;

    public CarName carName
    {
        get
        {
            // Unwraps the stable-enum field to the plain CarName.
            return _carName.value;
        }
    }

    public float probability
    {
        get
        {
            return _probability;
        }
    }

    public override ItemType type
    {
        get
        {
            return ItemType.Gear;
        }
    }
}
