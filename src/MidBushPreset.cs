/*
 * Preset giving a mid-ground bush a height rolled from a range on each read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/MidBushPreset", fileName = "New_MidBushPreset")]
public class MidBushPreset : ScriptableObject
{
	public float height
	{
		get
		{
			return _height.Random();
		}
	}

	[SerializeField]
	protected FloatRange _height = new FloatRange(.1f, .5f);
}
