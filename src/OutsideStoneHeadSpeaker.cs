using UnityEngine;
using WunderCameraExtra;

/// <summary>
/// The stone head seen from outside: its speaking also shakes the race camera a little.
/// </summary>
public class OutsideStoneHeadSpeaker : BaseStoneHeadSpeaker
{
	private static readonly Vector2 kShakeForce = new Vector2(0f, 0.02f);
	private const float kShortShakeDuration = 0.5f;

	private WunderCameraShaker _cameraShaker;

	/// <summary>
	/// Set by the gate once the race camera exists; without it the head speaks without shaking.
	/// </summary>
	public WunderCameraShaker cameraShaker
	{
		get { return _cameraShaker; }
		set { _cameraShaker = value; }
	}

	protected override void PlaySpeakerEffects()
	{
		base.PlaySpeakerEffects();
		ShakeCamera(kShortShakeDuration);
	}

	protected void LongShakeCamera(float duration)
	{
		ShakeCamera(duration);
	}

	private void ShakeCamera(float duration)
	{
		if (null == _cameraShaker)
		{
			return;
		}

		_cameraShaker.Shake(kShakeForce,
			steps: 5,
			durationInSeconds: duration,
			dampingStrengthPerStep: 15f,
			delayInSeconds: 0f,
			shakeHorizontal: false,
			randomized: false);
	}
}
