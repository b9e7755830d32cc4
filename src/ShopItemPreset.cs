/*
 * Base asset fields shared by tool, gear and look presets: cost, starting access and state, and a
 * localization key. At runtime they are read-only; values are set through the serialized fields.
 */
using UnityEngine;
using DALRITRO.Items;

public abstract class ShopItemPreset : ItemBasePreset {
	[Header("ShopItemPreset")]
	[SerializeField] private int             _cost;
	[SerializeField] private ItemAccess       _access;
	[SerializeField] private ItemState        _state;
	[SerializeField] private string           _localizationKey;

	public int             cost          { get { return _cost; } }
	public ItemAccess       access        { get { return _access; } }
	public ItemState        state         { get { return _state; } }
	public string           localizationKey { get { return _localizationKey; } }
}
