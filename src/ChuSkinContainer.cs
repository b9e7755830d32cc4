/*
 * Skin asset for ChuSkinName. It copies its serialized key–texture list into the lookup map on
 * enable and names ChuReskinner as its reskinner.
 */
using UnityEngine;
using System;

[CreateAssetMenu(menuName = "ScriptableObjects/Reskin/ChuSkinContainer")]
public class ChuSkinContainer : SkinContainer<ChuSkinName, ChuReskinner>
{
	[Serializable]
	public class ConcreteSkin : Skin { }

	[Serializable]
	public class SkinList : CustomPropertyArray<ConcreteSkin> { }

	[SerializeField]
	private SkinList _skins = new SkinList();

	protected override void Populate()
	{
		for(int i = 0, length = _skins.list.Length; i < length; ++i)
		{
			var skin		= _skins.list[i];
			var skinName	= skin.key;
			// A key that repeats in the list keeps its last texture.
			_container[skinName]	= skin.texture;
		}
	}
}
