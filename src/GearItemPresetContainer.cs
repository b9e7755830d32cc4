/*
 * Asset mapping each biome to an array of gear presets. The base AutoKeyValueContainer reads its
 * entries through items and compares keys with the shared biome-name comparer. Each BiomeItems
 * entry supplies its key and value only through explicit interface members.
 */
using System;

using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Gear/GearItemPresetContainer")]
public class GearItemPresetContainer : AutoKeyValueContainer<BiomeName, GearItemPreset[], GearItemPresetContainer.BiomeItems>
{
    [SerializeField]
    private BiomeItemList _items = new BiomeItemList();

    protected override System.Collections.Generic.IList<BiomeItems> items
    {
        get
        {
            return _items.list;
        }
    }

    protected override System.Collections.Generic.IEqualityComparer<BiomeName> comparer
    {
        get
        {
            // Biome keys are matched with this comparer instead of the default equality for
            // BiomeName.
            return Comparers.BiomeNameComparer;
        }
    }

    [Serializable]
    public class BiomeItemList : CustomPropertyArray<BiomeItems> { }

    [Serializable]
    public class GearItemPresetList : CustomPropertyArray<GearItemPreset> { }

    [Serializable]
    public class BiomeItems : IKeyValuePair<BiomeName, GearItemPreset[]>
    {
        [SerializeField]
        private BiomeNameStableEnum _biomeName;

        [SerializeField]
        private GearItemPresetList _presets;

        /// <summary>
        /// The explicit implementation keeps key and value off the public surface of BiomeItems;
        /// they are reachable only through IKeyValuePair.
        /// </summary>
        BiomeName IKeyValuePair<BiomeName, GearItemPreset[]>.key
        {
            get
            {
                return _biomeName.value;
            }
        }

        GearItemPreset[] IKeyValuePair<BiomeName, GearItemPreset[]>.value
        {
            get
            {
                return _presets.list;
            }
        }
    }
}
