using System;
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather
{
	/// <summary>
	/// Rain: drop particles whose emission fades in on Begin and out on End, as the preset says,
	/// and lightning flashes at the preset's periods while it rains (unless hasFlash is off).
	/// onStateChange tells when it begins (true) and ends (false).
	/// </summary>
	public class Rain : BaseFlakyWeather
	{
		/// <summary>
		/// How long a lightning flash stays lit.
		/// </summary>
		private const float kFlashDuration = 0.1f;

		public event Action<bool> onStateChange;

		[SerializeField]
		private RainWeatherPreset _preset;

		/// <summary>
		/// Lit for a moment on each lightning; may be left empty for rain without lightning.
		/// </summary>
		[SerializeField, Optional]
		private GameObject _flash;

		private bool _hasFlash = true;
		private float _intensity;
		private float _fullRateOverTime;
		private Tween _intensityTween;
		private Coroutine _lightningCoroutine;

		public bool hasFlash
		{
			get { return _hasFlash; }
			set { _hasFlash = value; }
		}

		protected Rain()
		{
			_type = WeatherType.Rain;
		}

		public override void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);

			_fullRateOverTime = _particles.emission.rateOverTime.constant;
			SetIntensity(0f);

			if (null != _flash)
			{
				_flash.SetActive(false);
			}
		}

		public override bool Begin()
		{
			bool result = base.Begin();

			if (result)
			{
				onStateChange.InvokeSafe(true);
			}

			return result;
		}

		public override bool End()
		{
			bool result = base.End();

			if (result)
			{
				onStateChange.InvokeSafe(false);
			}

			return result;
		}

		protected override void BeginInternal()
		{
			base.BeginInternal();

			FadeIntensity(1f, _preset.rain.fadeInDuration, null);
			_lightningCoroutine = StartCoroutine(LightningCoroutine());
		}

		/// <summary>
		/// The drops stop only once the emission has faded out.
		/// </summary>
		protected override void EndInternal()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _lightningCoroutine);

			FadeIntensity(0f, _preset.rain.fadeOutDuration, base.EndInternal);
		}

		public override void Clear()
		{
			TweenUtility.KillSafe(_intensityTween);
			CoroutineUtility.StopCoroutineSafe(this, ref _lightningCoroutine);

			base.Clear();
		}

		private void FadeIntensity(float intensity, float duration, TweenCallback onComplete)
		{
			TweenUtility.KillSafe(_intensityTween);
			_intensityTween = DOTween.To(() => _intensity, SetIntensity, intensity, duration)
				.OnComplete(onComplete);
		}

		private void SetIntensity(float intensity)
		{
			_intensity = intensity;

			var emission = _particles.emission;
			var rate = emission.rateOverTime;
			rate.constant = _fullRateOverTime * intensity;
			emission.rateOverTime = rate;
		}

		private IEnumerator LightningCoroutine()
		{
			yield return new WaitForSeconds(_preset.lightning.startPeriod);

			while (true)
			{
				if (_hasFlash && null != _flash)
				{
					_flash.SetActive(true);
					yield return new WaitForSeconds(kFlashDuration);
					_flash.SetActive(false);
				}

				yield return new WaitForSeconds(_preset.lightning.midPeriod);
			}
		}
	}
}
