/*
 * Asset data for a tool shop item: the modificator it provides, a probability with a normalization
 * flag, and the biome tied to it. ItemServer uses that biome to open the tool while it is current
 * and to mark the tool Unlocked once the biome lies behind.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Items/Tool/ToolItemPreset")]
public class ToolItemPreset : ShopItemPreset {
	[Header("ToolItemPreset")]
	[SerializeField] private ModificatorNameStableEnum _modName;
	[SerializeField] private float _probability;
	[SerializeField] private bool _isNormalizable;

	[SerializeField] private BiomeNameStableEnum _unlockInBiome;

	public ModificatorName modName        { get { return _modName.value; } }
	public float           probability    { get { return _probability; } }
	public bool            isNormalizable { get { return _isNormalizable; } }

	public BiomeName       unlockInBiome  { get { return _unlockInBiome.value; } }

	public override ItemType type {
		get {
			return ItemType.Tool;
		}
	}
}
