/*
 * Preset for a wall block: its fixed width and a random sprite chosen on each read.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Environment/Presets/WallBlockPreset", fileName = "WallBlockPreset")]
public class WallBlockPreset : ScriptableObject
{
	public float width
	{
		get
		{
			return _width;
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
	protected float _width = 1f;
	[SerializeField]
	protected Sprite[] _sprites;
}
