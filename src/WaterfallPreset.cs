/*
 * Waterfall preset: a width snapped to a step between a minimum of 1 and an adjustable maximum, a
 * speed, rock prefabs and rock count and height ranges.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/WaterfallPreset", fileName = "WaterfallPreset")]
public class WaterfallPreset : ScriptableObject
{
	public float maxWidth
	{
		get
		{
			return _maxWidth;
		}
	}

	public float width
	{
		get
		{
			// Unity's float Random.Range covers kMinWidth up to _maxWidth, which FixValues keeps
			// at least 1.
			float width = UnityEngine.Random.Range(kMinWidth, _maxWidth);
			// Example: 1.37 with step 0.2 gives Round(6.85) = 7, so 1.4.
			width = Mathf.Round(width / _widthStep) * _widthStep;
			return width;
		}
	}

	public float speed
	{
		get
		{
			return _speedRange.Random();
		}
	}

	public WaterfallRock[] rockPrefabs
	{
		get
		{
			return _rockPrefabs;
		}
	}

	public IntRange rockCountRange
	{
		get
		{
			return _rockCountRange;
		}
	}

	public float rockHeight
	{
		get
		{
			return _rockHeightRange.Random();
		}
	}

	void OnEnable()
    {
		FixValues();
    }
	
	void OnValidate()
    {
		FixValues();
    }
	
	/// <summary>
	/// Runs on enable and on inspector edits, so a maximum set below 1 is raised back to 1.
	/// </summary>
	void FixValues()
    {
		_maxWidth = Mathf.Max(kMinWidth, _maxWidth);
    }

	[SerializeField]
	float _maxWidth = 3f;
	[SerializeField]
	float _widthStep = .2f;
	[SerializeField]
	FloatRange _speedRange = new FloatRange(.95f, 1.2f);
	[SerializeField]
    IntRange _rockCountRange = new IntRange(1, 3);
	[SerializeField]
	FloatRange _rockHeightRange = new FloatRange(.2f, .8f);
	[SerializeField]
	WaterfallRock[] _rockPrefabs;

	const float kMinWidth = 1f;
}
