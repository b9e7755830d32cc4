/*
 * Asset that maps biome names to headlight settings; the AutoKeyValueContainer base fills it from
 * the serialized entry list and compares keys with Comparers.BiomeNameComparer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/" + nameof(VehicleHeadlightContainer), fileName = nameof(VehicleHeadlightContainer))]
public class VehicleHeadlightContainer : AutoKeyValueContainer<BiomeName, VehicleHeadlightContainer.HeadlightData, VehicleHeadlightContainer.BiomeHeadlightData>
{
    [Serializable]
    public struct HeadlightData
    {
        /// <summary>
        /// White headlight and particles with auto turn-on; each new list entry starts from these
        /// values through its _data initializer.
        /// </summary>
        public static HeadlightData Default = new HeadlightData()
        {
            headlightColor = Color.white,
            particlesColor = Color.white,
            isAutoTurnedOn = true
        };

        /// <summary>
        /// FormerlySerializedAs lets Unity load data stored under the name _headlightColor into
        /// this field; the next attribute does the same for _particlesColor.
        /// </summary>
        [FormerlySerializedAs("_headlightColor")]
        public Color headlightColor;
        [FormerlySerializedAs("_particlesColor")]
        public Color particlesColor;
        public bool isAutoTurnedOn;
    }

    [Serializable]
    public class BiomeHeadlightData : IKeyValuePair<BiomeName, HeadlightData>
    {
        /// <summary>
        /// The key is unwrapped from the serialized stable-enum wrapper.
        /// </summary>
        BiomeName IKeyValuePair<BiomeName, HeadlightData>.key { get { return _biome.value; } }
        HeadlightData IKeyValuePair<BiomeName, HeadlightData>.value { get { return _data; } }

        [SerializeField]
        private BiomeNameStableEnum _biome;
        [SerializeField]
        private HeadlightData _data = HeadlightData.Default;
    }

    [Serializable]
    public class BiomeHeadlightDataList : CustomPropertyArray<BiomeHeadlightData> { }

    protected override IList<BiomeHeadlightData> items { get { return _items.list; } }
    protected override IEqualityComparer<BiomeName> comparer { get { return Comparers.BiomeNameComparer; } }

    [SerializeField]
    private BiomeHeadlightDataList _items = new BiomeHeadlightDataList();
}
