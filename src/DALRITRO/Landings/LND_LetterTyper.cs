/*
 * Reveals a UI text as if typed, by animating a _Phase shader float linearly from 0 to 1 on a
 * private copy of the text's material while an audio source plays. Init must run first to create
 * that copy. The duration grows with character count but is capped.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class LND_LetterTyper : MonoBehaviour
	{
		private const float		kDefaultMaxTypeDuration					= 25f;

		private const float		kStartPhaseValue						= 0.0f;
		private const float		kEndPhaseValue							= 1.0f;
		private const Ease		kEase									= Ease.Linear;

		private static readonly int kPhasePropID						= Shader.PropertyToID("_Phase");

		[SerializeField]
		private Text			_text;
		[SerializeField]
		private float			_timePerChar							= 0.05f;
		[SerializeField]
		private float			_maxTypeDuration						= kDefaultMaxTypeDuration;
		[SerializeField]
		private AudioSource		_audioSource;

		private Material		_material;
		private Tween			_tween;


		public void Init()
		{
			// The per-instance copy keeps the phase animation from changing other Text components
			// that share the original material.
			_material = Material.Instantiate(_text.material);
			_text.material = _material;
		}


		public void TypeLetter()
		{
			// Ends any running tween before restarting from phase 0.
			Complete();
			_audioSource.Play();

			var duration = GetDuration(_text.text.Length);
			_material.SetFloat(kPhasePropID, kStartPhaseValue);
			_tween = _material
				.DOFloat(kEndPhaseValue, kPhasePropID, duration)
				.SetEase(kEase)
				.OnComplete(_audioSource.Stop);
		}


		private float GetDuration(int textLength)
		{
			// Example: 200 characters at 0.05 s each give 10 s; 1000 characters would give 50 s,
			// capped at 25 s with the default maximum.
			return Mathf.Min(textLength * _timePerChar, _maxTypeDuration);
		}


		public void Complete()
		{
			_tween.CompleteSafe();
		}
	}
}
