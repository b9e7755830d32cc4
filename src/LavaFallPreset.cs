/*
 * Preset giving a lava fall a speed rolled from a range on each read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/LavaFallPreset", fileName = "LavaFallPreset")]
public class LavaFallPreset : ScriptableObject
{
	public float speed
	{
		get
		{
			return _speedRange.Random();
		}
	}

	[SerializeField]
	FloatRange _speedRange = new FloatRange(.8f, 1.2f);
}
