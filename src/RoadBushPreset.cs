/*
 * Tuning for shaking road bushes: sound length, pitch and fade, and the shake duration, strength,
 * elasticity and vibrato. Every getter except the fade duration rolls a new value from its range
 * on each read, so callers should read once per shake and keep the result.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/RoadBushPreset", fileName = "RoadBushPreset")]
public class RoadBushPreset : ScriptableObject
{
	public float shakeAudioFadeDuration
	{
		get
		{
			// The only fixed value; every shake fades its sound over the same time.
			return _shakeAudioFadeDuration;
		}
	}

	public float shakeAudioDuration
	{
		get
		{
			return _shakeAudioDurationRange.Random();
		}
	}

	public float shakeAudioPitch
	{
		get
		{
			return _shakeAudioPitchRange.Random();
		}
	}

	public float partShakeDuration
	{
		get
		{
			return _partShakeDurationRange.Random();
		}
	}

	public float partShakeAmplitude
	{
		get
		{
			return _partShakeAmplitudeRange.Random();
		}
	}

	public float partShakeElasticityRange
	{
		get
		{
			// Limited to 0 to 1 in the inspector by MinMaxRange.
			return _partShakeElasticityRange.Random();
		}
	}

	public int partShakeVibrato
	{
		get
		{
			// Integer roll; with defaults it lies between 3 and 5.
			return _partShakeVibratoRange.Random(true);
		}
	}

	[SerializeField]
	float _shakeAudioFadeDuration = .05f;
	[SerializeField]
	FloatRange _shakeAudioDurationRange = new FloatRange(.1f, .15f);
	[SerializeField]
	FloatRange _shakeAudioPitchRange = new FloatRange(.9f, 1.1f);
	[SerializeField]
	FloatRange _partShakeDurationRange = new FloatRange(.2f, .32f);
	[SerializeField]
	FloatRange _partShakeAmplitudeRange = new FloatRange(.01f, .03f);
	[SerializeField, MinMaxRange(0f, 1f)]
    FloatRange _partShakeElasticityRange = new FloatRange(0f, 1f);
	[SerializeField]
	IntRange _partShakeVibratoRange = new IntRange(3, 5);
}
