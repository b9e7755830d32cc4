/*
 * Asset grouping look presets by biome, so ItemServer can fetch one biome's array with TryGet.
 * Each BiomeItems entry exposes its biome as key and its preset list as value through explicit
 * interface members, and the base container matches keys with the biome comparer.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Items/Look/LookItemPresetContainer")]
public class LookItemPresetContainer : AutoKeyValueContainer<BiomeName, LookItemPreset[], LookItemPresetContainer.BiomeItems> {
	[SerializeField] private BiomeItemList _items = new BiomeItemList();

	protected override IList<BiomeItems> items                 { get { return _items.list; } }
	protected override IEqualityComparer<BiomeName> comparer   { get { return Comparers.BiomeNameComparer; } }

	[System.Serializable]
	public class BiomeItemList : CustomPropertyArray<BiomeItems> { }

	[System.Serializable]
	public class LookItemPresetList : CustomPropertyArray<LookItemPreset> { }

	[System.Serializable]
	public class BiomeItems : IKeyValuePair<BiomeName, LookItemPreset[]> {
		[SerializeField] private BiomeNameStableEnum _biomeName;
		[SerializeField] private LookItemPresetList _presets;

		/// <summary>
		/// Explicit implementation, reachable only through the IKeyValuePair interface.
		/// </summary>
		BiomeName IKeyValuePair<BiomeName, LookItemPreset[]>.key {
			get {
				return _biomeName.value;
			}
		}

		LookItemPreset[] IKeyValuePair<BiomeName, LookItemPreset[]>.value {
			get {
				return _presets.list;
			}
		}
	}
}
