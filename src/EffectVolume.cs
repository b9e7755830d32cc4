/*
 * Fades a post-process volume's weight in. It tweens a 0..1 phase linearly, optionally after a
 * delay, and maps the phase through an animation curve.
 */
using BitStrap;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[RequireComponent(typeof(PostProcessVolume))]
public class EffectVolume : MonoBehaviour {
	#region Constants

	private const float kStartPhase = 0f;
	private const float kEndPhase = 1f;

	#endregion

	[SerializeField] private float _delay;
	[SerializeField] private float _duration = 1f;
	[SerializeField] private AnimationCurve _curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	private PostProcessVolume _volume;
	private Tween _tween;
	private float _phase;

	private float phase {
		set {
			_phase = value;
			_volume.weight = _curve.Evaluate(_phase);
		}
	}

	private void Awake() {
		_volume = GetComponent<PostProcessVolume>();
		_volume.weight = 0f;
	}

	[Button(ExecutionMode.Runtime)]
	public void Run() {
		Run(_delay);
	}

	[Button(ExecutionMode.Runtime)]
	private void RunNoDelay() {
		Run(0f);
	}

	/// <summary>
	/// Does nothing while the object is inactive. Otherwise each new run kills and replaces any
	/// previous tween.
	/// </summary>
	private void Run(float delay) {
		if (isActiveAndEnabled) {
			_tween.KillSafe();
			_tween = DOTween.To(() => _phase, x => phase = x, kEndPhase, _duration)
				.SetEase(Ease.Linear);

			if (delay > 0f) {
				_tween.SetDelay(delay);
			}

			// Sets the weight to the curve's value at 0 at once, so the volume doesn't keep its
			// old weight during the delay.
			phase = kStartPhase;
		}
	}
}
