/*
 * Preset for roadside rocks: a random scale, tilt angle and overlap drawn on each read.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Environment/Presets/RoadRockPreset", fileName = "RoadRockPreset")]
public class RoadRockPreset : ScriptableObject
{
	public float scale
	{
		get
		{
			return _scaleRange.Random();
		}
	}

	public float angle
	{
		get
		{
			return _angleRange.Random();
		}
	}

	public float overlap
	{
		get
		{
			return _overlapRange.Random();
		}
	}

	/// <summary>
	/// Returns the range itself for callers that need its bounds, whereas overlap draws one value.
	/// </summary>
	public FloatRange overlapRange
	{
		get
		{
			return _overlapRange;
		}
	}

	[SerializeField]
	FloatRange _scaleRange = new FloatRange(.5f, 1f);
	[SerializeField]
	FloatRange _angleRange = new FloatRange(-15f, 15f);
	[SerializeField]
	FloatRange _overlapRange = new FloatRange(.25f, .5f);
}
