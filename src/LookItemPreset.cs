/*
 * Asset data for a look shop item: the skin it belongs to and the weight used when a random look
 * is opened; its type is always Look.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Items/Look/LookItemPreset")]
public class LookItemPreset : ShopItemPreset {
	[Header("LookItemPreset")]
	[SerializeField] private ChuSkinNameStableEnum _chuSkinName;
	[SerializeField] private float                 _probability;

	public ChuSkinName chuSkinName { get { return _chuSkinName.value; } }
	public float       probability { get { return _probability; } }

	public override ItemType type {
		get {
			return ItemType.Look;
		}
	}
}
