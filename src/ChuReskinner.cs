/*
 * Reskinner for ChuSkinName whose default skin is the name stored in the active save slot, cast to
 * the enum.
 */
using UnityEngine;

public class ChuReskinner : AtlasReskinner<ChuSkinName>
{
	public ChuReskinner(MonoBehaviour coroutineTarget, BaseSkinContainer<ChuSkinName> container) : base(coroutineTarget, container)
	{
	}

	protected override void ReskinDefault()
	{
		var name = SaveManager.I.activeSlot.chuSkinName;
		Reskin((ChuSkinName)name);
	}
}
