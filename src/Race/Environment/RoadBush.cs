/*
 * Pooled bush placed by RoadBushProxy that reacts to a passing vehicle. Its trigger calls back
 * into a shake that plays audio, particles and a position punch on each part. It registers with
 * the hideable helper, so Hide can recycle it once it lies past the hide point.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadBush : PoolRecyclable<RoadBush>, IHideableEnvironmentItem
	{
		private const float kHideOffset = 0.25f;

		#region Private fields

		[SerializeField] private Transform _root;
		[SerializeField] private RoadBushVehicleTrigger _trigger;
		[SerializeField] private RoadBushPreset _preset;
		[SerializeField] private ParticleSystem _shakeParticles;
		[SerializeField] private AudioSource _shakeAudio;
		[SerializeField] private UnityEngine.Rendering.SortingGroup _partsGroup;
		[SerializeField] private UnityEngine.Rendering.SortingGroup _particlesGroup;
		[SerializeField] private RoadBushPart[] _parts;

		private Transform _transform;
		/// <summary>
		/// Authored volume captured at instantiation; fade-ins return to it.
		/// </summary>
		private float _shakeAudioVolume = 1f;
		private GameObject _gameObject;
		private Tween[] _punchTweens;
		private Tween _audioTween;
		private int _activePunchCount;

		#endregion

		#region Unity Editor

		public override void OnInstantiate()
		{
			base.OnInstantiate();

			_transform = transform;
			_gameObject = gameObject;

			_shakeAudioVolume = _shakeAudio.volume;

			HideableHelper<IHideableEnvironmentItem>.Register(this);

			// Parts must be initialized before any punch; this also sizes the tween array to the
			// part count.
			InitParts();

			_trigger.Init(OnVehiclePass);
		}

		#endregion

		#region BasePoolable

		public override void OnPush()
		{
			_gameObject.SetActive(false);

			// Any outstanding punch tweens are completed before the bush goes back to the pool.
			foreach (var tween in _punchTweens)
			{
				tween.CompleteSafe();
			}
		}

		public override void OnPop()
		{
			base.OnPop();
			_gameObject.SetActive(true);
		}

		#endregion

		#region Public methods

		public virtual void OnSpawn(Vector3 point, Quaternion rotation, float scale, int rootOrder, int localOrder)
		{
			_transform.position = point;
			// Position goes on this transform, while rotation and scale go on _root; the z scale
			// stays 1.
			_root.rotation = rotation;
			_root.localScale = new Vector3(scale, scale, 1);
			// Parts sort at rootOrder + localOrder, while the particles use rootOrder alone.
			_partsGroup.sortingOrder = rootOrder + localOrder;
			_particlesGroup.sortingOrder = rootOrder;
		}

		#endregion

		public void Hide(float fromMoment)
		{
			// Recycles only bushes further along x than fromMoment + 0.25: with fromMoment 10, a
			// bush at 10.3 recycles and one at 10.2 stays.
			if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
			{
				Recycle();
			}
		}

		#region Private methods

		private void OnVehiclePass(Vector2 direction)
		{
			Shake(direction);
		}

		private void InitParts()
		{
			int count = _parts.Length;
			for (int i = 0; i < count; i++)
			{
				_parts[i].Init(_preset);
			}
			_punchTweens = new Tween[count];
		}

		private void Shake(Vector2 direction)
		{
			PlayShakeAudio();
			_shakeParticles.Play();			
			
			Punch(direction);
		}

		private void Punch(Vector2 direction)
		{
			// A new punch starts only after every tween from the previous one has completed, since
			// each completion decrements the counter set below. With no parts the count stays 0
			// and never blocks.
			if (_activePunchCount > 0)
			{
				return;
			}

			int count = _parts.Length;
			_activePunchCount = count;
			for (int i = 0; i < count; i++)
			{
				var tween = _parts[i].Punch(direction).OnComplete(() => _activePunchCount--);
				_punchTweens[i] = tween;
			}
		}

		private void PlayShakeAudio()
		{
			// A shake while the audio sequence is still playing leaves the audio alone.
			if (null != _audioTween && _audioTween.IsPlaying())
			{
				return;
			}

			float pitch = _preset.shakeAudioPitch;
			float duration = _preset.shakeAudioDuration;
			float fadeDuration = _preset.shakeAudioFadeDuration;
			// Example: a duration of 1 and a fade of 0.25 give a fade-out delay of 0.75.
			float fadeOutDelay = duration - fadeDuration;

			_shakeAudio.pitch = pitch;
			var sequence = DOTween.Sequence();

			// Both callbacks are inserted at time 0 of the sequence; only their arguments differ.
			sequence.InsertCallback(0f, () => _shakeAudio.FadeIn(fadeDuration, _shakeAudioVolume));
			sequence.InsertCallback(0f, () => _shakeAudio.FadeOut(fadeDuration, fadeOutDelay));

			_audioTween = sequence;
		}

		[BitStrap.Button]
		private void TestShake()
		{
			// InitParts runs first, so the parts have the preset and the tween array exists when
			// testing from the editor button.
			InitParts();
			Shake(Vector2.right);
		}

		#endregion
	}
}
