/*
 * Editable asset holding the tuning ranges for a tornado weather effect: where on screen it
 * appears and stays alive, how long it lives and dies, its speed and angle factors, and its reborn
 * delay. Each range has two getters. One returns the FloatRange itself; the other returns a fresh
 * Random() sample each time it is read, so reading it twice can give two different values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/TornadoWeatherPreset")]
public class TornadoWeatherPreset : ScriptableObject
{
	public FloatRange screenAppearArea
	{
		get { return _screenAppearArea; }
	}

	public float screenAppearPoint
	{
		// A new sample on every read; cache the result if the same point must be used more than
		// once.
		get { return _screenAppearArea.Random(); }
	}

	public FloatRange screenAliveArea
	{
		get { return _screenAliveArea; }
	}

	public FloatRange lifeDurationRange
	{
		get { return _lifeDurationRange; }
	}

	public float lifeDuration
	{
		get { return _lifeDurationRange.Random(); }
	}

	public float deathDuration
	{
		get { return _deathDuration; }
	}

	public float debrisInheritSpeedFactor
	{
		get { return _debrisInheritSpeedFactor; }
	}

	public float absAngle
	{
		get { return _absAngle; }
	}

	public float speedAngleFactor
	{
		get { return _speedAngleFactor; }
	}

	public FloatRange speedRange
	{
		get { return _speedRange; }
	}

	public float middleSpeed
	{
		// Midpoint of the speed range; with the defaults, (0.15 + 0.45) * 0.5 = 0.3.
		get { return (_speedRange.min + _speedRange.max) * 0.5f; }
	}

	public float speed
	{
		get { return _speedRange.Random(); }
	}

	public FloatRange speedChangeTimeRange
	{
		get { return _speedChangeTimeRange; }
	}

	public float speedChangeTime
	{
		get { return _speedChangeTimeRange.Random(); }
	}

	public FloatRange rebornDelayRange
	{
		get { return _rebornDelayRange; }
	}

	public float rebornDelay
	{
		get { return _rebornDelayRange.Random(); }
	}

	[SerializeField, Tooltip("Which part of screen is used to appear at")]
	private FloatRange _screenAppearArea = new FloatRange(0.1f, 0.9f);

	/// <summary>
	/// Defaults reach 0.1 beyond both screen edges, wider than the appear area of 0.1 to 0.9.
	/// </summary>
	[SerializeField, Tooltip("Which part of screen Tornado is alive at")]
	private FloatRange _screenAliveArea = new FloatRange(-0.1f, 1.1f);

	[SerializeField]
	private FloatRange _lifeDurationRange = new FloatRange(60f, 90f);

	[SerializeField]
	private float _deathDuration = 5f;

	[SerializeField]
	private float _debrisInheritSpeedFactor = 1f;

	[SerializeField]
	private float _absAngle = 15f;

	[SerializeField]
	private float _speedAngleFactor = 100f;

	[SerializeField]
	private FloatRange _speedRange = new FloatRange(0.15f, 0.45f);

	[SerializeField]
	private FloatRange _speedChangeTimeRange = new FloatRange(5f, 25f);

	[SerializeField]
	private FloatRange _rebornDelayRange = new FloatRange(20f, 40f);
}
