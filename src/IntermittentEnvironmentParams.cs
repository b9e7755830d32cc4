/*
 * Serializable settings for intermittent spawning. The getters expose the two flags and draw a
 * random length from the full or empty range. kDefault is generator-controlled, not
 * auto-controlled, and has both ranges at 0..0.
 */
using System;
using UnityEngine;

[Serializable]
public struct IntermittentEnvironmentParams
{
	[SerializeField]
	[Tooltip("If true Generator can enable or disable generation")]
	private bool			_isGeneratorControlled;
	[SerializeField]
	[Tooltip("If true generation is intermittent and controlled by the following fields. Otherwise they are not taken into account.")]
	private bool			_isAutoControlled;
	[SerializeField]
	private FloatRange		_fullPeriod;
	[SerializeField]
	private FloatRange		_emptyPeriod;

	public bool				isGeneratorControlled
	{
		get
		{
			return _isGeneratorControlled;
		}
	}

	public bool				isAutoControlled
	{
		get
		{
			return _isAutoControlled;
		}
	}

	/// <summary>
	/// A fresh random value is drawn on every read, so two reads can differ; callers should read
	/// once per period.
	/// </summary>
	public float			randomFullPeriod
	{
		get
		{
			return _fullPeriod.Random();
		}
	}

	public float			randomEmptyPeriod
	{
		get
		{
			return _emptyPeriod.Random();
		}
	}

	public static readonly	IntermittentEnvironmentParams		kDefault = new IntermittentEnvironmentParams
	{
		_isGeneratorControlled = true,
		_isAutoControlled = false,
		_fullPeriod = new FloatRange(0f, 0f),
		_emptyPeriod = new FloatRange(0f, 0f),
	};
}
