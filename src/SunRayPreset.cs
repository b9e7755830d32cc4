/*
 * Sun ray preset: random offset, width and colour per ray, plus a sorting order that cycles across
 * calls. The cycling counter lives on the shared asset, so every ray that reads localSortingOrder
 * advances the same sequence.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/SunRayPreset", fileName = "SunRayPreset")]
public class SunRayPreset : ScriptableObject
{
	public float parallaxCompensationFactor
	{
		get
		{
			return _parallaxCompensationFactor;
		}
	}

	public Vector2 offset
	{
		get
		{
			return _offsetRange.Random();
		}
	}

	public float width
	{
		get
		{
			return _widthRange.Random();
		}
	}

	public float lightAlpha
	{
		get
		{
			return _lightAlphaRange.Random();
		}
	}

	public float darkAlpha
	{
		get
		{
			return _darkAlphaRange.Random();
		}
	}

	public Color color
	{
		get
		{
			// random color
			bool dark = RandomUtility.GetLucky(_lightVsDark);
			Color color = dark ? _darkColor : _lightColor;
			// The alpha comes from the matching alpha range, replacing the colour's own alpha.
			color.a = dark ? darkAlpha : lightAlpha;
			return color;
		}
	}

	protected virtual void OnValidate()
    {
		// Keeps the cycle length at 0 or above; 0 turns cycling off.
		_maxLocalSortingOrder = Mathf.Max(_maxLocalSortingOrder, 0);
    }

	public int localSortingOrder
	{
		get
		{
			// Returns the current value, then advances it. With the default 5 the reads give 0, 1,
			// 2, 3, 4, 0 and so on.
			int result = _localSortingOrder;

			if (_maxLocalSortingOrder > 0)
			{
				_localSortingOrder = (_localSortingOrder + 1) % _maxLocalSortingOrder;
			}

			return result;
		}
	}

	[SerializeField]
	float _parallaxCompensationFactor = 1f;
	[SerializeField]
	Vector2Range _offsetRange = new Vector2Range(new Vector2(.5f, .64f), new Vector2(.42f, .48f));
	[SerializeField]
	FloatRange _widthRange = new FloatRange(.2f, .5f);
	[SerializeField]
	Color _lightColor = Color.white;
	[SerializeField, MinMaxRange(0f, 1f)]
	FloatRange _lightAlphaRange = new FloatRange(.25f, .4f);
	[SerializeField]
	Color _darkColor = Color.black;
	[SerializeField, MinMaxRange(0f, 1f)]
	FloatRange _darkAlphaRange = new FloatRange(.4f, .6f);
	[SerializeField, Range(0f, 1f)]
	float _lightVsDark = .5f;
	[SerializeField]
	protected int _maxLocalSortingOrder = 5;

	/// <summary>
	/// Not serialized, so the cycle restarts from 0 when the asset is loaded again.
	/// </summary>
	protected int _localSortingOrder = 0;
}
