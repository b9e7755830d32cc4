/*
 * Preset for horns: a random tilt angle and a random sprite.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/HornsPreset", fileName = "HornsPreset")]
public class HornsPreset : ScriptableObject
{
	public float angle
	{
		get
		{
			return _angle.Random();
		}
	}

	public Quaternion rotation
	{
		get
		{
			// Rolls its own angle, so it is independent of a separate read of angle.
			return Quaternion.Euler(0f, 0f, _angle.Random());
		}
	}

	public Sprite sprite
	{
		get
		{
			// Returns null when no sprites are set.
			if (_sprites.Length > 0) return _sprites.Random();

			return null;
		}
	}

	[SerializeField]
    FloatRange _angle = new FloatRange(0f, 0f);

	[SerializeField]
	Sprite[] _sprites = new Sprite[0];
}
