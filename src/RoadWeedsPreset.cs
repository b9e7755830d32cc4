/*
 * Preset for a row of road weeds: which prefab to use, how many to place and how far apart, a
 * per-weed vertical offset and a random sprite.
 */
using Race.Environment;
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadWeedsPreset", fileName = "RoadWeedsPreset")]
public class RoadWeedsPreset : ScriptableObject
{
	public RoadWeed prefab
	{
		get
		{
			return _prefab;
		}
	}

	public IntRange countRange
	{
		get
		{
			return _countRange;
		}
	}

	public int count
	{
		get
		{
			// Rolls a new count on each read; countRange gives the bounds instead.
			return _countRange.Random(true);
		}
	}

	public float gap
	{
		get
		{
			return _gap;
		}
	}

	public float offset
	{
		get
		{
			// Default range is negative, from -0.03 to -0.02.
			return _offsetRange.Random();
		}
	}

	public Sprite sprite
	{
		get
		{
			// Returns null when the sprite array is empty.
			if (_sprites.Length > 0) return _sprites.Random();

			return null;
		}
	}

	[SerializeField]
	RoadWeed _prefab;
	[SerializeField]
	IntRange _countRange = new IntRange(5, 10);
	[SerializeField]
	float _gap = .01f;
	[SerializeField]
	FloatRange _offsetRange = new FloatRange(-0.03f, -0.02f);
	[SerializeField]
	Sprite[] _sprites;
}
