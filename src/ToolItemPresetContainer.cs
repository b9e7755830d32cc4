/*
 * Asset holding the flat list of tool presets that ItemServer loads; unlike looks, they are not
 * grouped by biome.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Items/Tool/ToolItemPresetContainer")]
public class ToolItemPresetContainer : ScriptableObject {
	public ToolItemPreset[] items { get { return _items.list; } }

	[SerializeField] private ToolItemPresetList _items = new ToolItemPresetList();

	[System.Serializable]
	public class ToolItemPresetList : CustomPropertyArray<ToolItemPreset> { }
}
