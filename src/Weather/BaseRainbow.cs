/*
 * Shows a rainbow arc on a camera parallax layer by tweening its phase from 0 to 0.5, holding it
 * there, then tweening it to 1 and resetting it to 0. Begin starts the fade-in and a delayed call
 * that ends the rainbow on its own. End starts the fade-out, and the fade-out's completion hides
 * the arc and allows a new Begin. Init must run first, because it caches the camera anchors and
 * layer transform that subclasses read.
 */
using System;
using DG.Tweening;
using WunderCameraExtra;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather
{
	public abstract class BaseRainbow : BaseWeather
	{
		#region Variables

		private const float kStartPhase = 0f;
		private const float kFullPhase = .5f;
		private const float kEndPhase = 1f;

		[SerializeField]
		protected WunderCameraParallaxLayer _parallaxLayer;


		[SerializeField]
		protected Transform _outerRoot;

		[SerializeField]
		protected Transform _innerRoot;

		[SerializeField]
		protected RainbowArc _arc;

		[SerializeField]
		protected RainbowWeatherPreset _preset;


		protected Transform _parallaxLayerTransform;

		protected GameObject _arcGameObject;

		protected WunderCameraAnchors _cameraAnchors;

		protected Tween _phaseTween;
		protected Tween _aliveTween;
		protected float _phase;

		protected bool _isAlive;

		#endregion

		#region Exposed

		public event Action<bool> onStateChange;

		#endregion


		/// <summary>
		/// Stays true after End until the fade-out finishes and the phase returns to 0.
		/// </summary>
		public override bool state => base.state || _phase > 0f;

		/// <summary>
		/// Every write is forwarded to the arc, so tweening _phase also drives the visual.
		/// </summary>
		protected float phase
		{
			set
			{
				_phase = value;
				_arc.phase = _phase;
			}
		}


		protected BaseRainbow()
		{
			_type = WeatherType.Rainbow;
		}


		#region Actions

		#region BaseWeather

		public override void Init(WeatherController owner,
		                          WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);
			PinToCamera();
			Setup();
		}

		public override bool Begin()
		{
			// _isAlive stays true through the fade-out, so Begin fails until DisableInternal has
			// run.
			bool didBegin = !_isAlive && base.Begin();

			if (didBegin)
			{
				BeginInternal();

				onStateChange.InvokeSafe(true);
			}

			return didBegin;
		}

		public override bool End()
		{
			// There is no _isAlive check here: an End during a fade-out restarts the fade-out from
			// the current phase.
			bool didEnd = base.End();

			if (didEnd)
			{
				EndInternal();

				onStateChange.InvokeSafe(false);
			}

			return didEnd;
		}

		#endregion


		#region Handlers

		private void EndCallback()
		{
			End();
		}

		#endregion


		#region Regular

		/// <summary>
		/// This step is skipped when the camera has no parallax, and the layer then stays
		/// unregistered.
		/// </summary>
		private void PinToCamera()
		{
			WunderCameraParallax parallax = _owner.camera.parallax;

			if (null != parallax)
			{
				parallax.Add(_parallaxLayer);
			}
		}

		protected virtual void Setup()
		{
			_arcGameObject = _arc.gameObject;
			_cameraAnchors = _owner.camera.anchors;
			_parallaxLayerTransform = _parallaxLayer.transform;

			// The arc starts hidden; EnableInternal shows it when the fade-in tween starts.
			_arc.gameObject.SetActive(false);
		}

		protected virtual void BeginInternal()
		{
			_isAlive = true;

			// Killing both tweens stops a pending auto-End or fade-out from acting on the new run.
			TweenUtility.KillSafe(_aliveTween, false);
			TweenUtility.KillSafe(_phaseTween, false);

			float inDuration = _preset.inDuration;

			_phaseTween = DOTween.To(() => _phase, x => phase = x, kFullPhase, inDuration)
			                    .OnStart(EnableInternal);

			// The delay counts from Begin, so it includes the fade-in; for example, in 2 and alive
			// 10 end the rainbow 12 s after Begin.
			float aliveDuration = _preset.aliveDuration + inDuration;

			_aliveTween = TweenUtility.DelayedCall(EndCallback, aliveDuration);


			SetupArc();
		}

		protected virtual void EndInternal()
		{
			float outDuration = _preset.outDuration;

			TweenUtility.KillSafe(_aliveTween, false);
			TweenUtility.KillSafe(_phaseTween, false);

			_phaseTween = DOTween.To(() => _phase, x => phase = x, kEndPhase, outDuration)
			                    .OnComplete(DisableInternal);
		}

		private void SetupArc()
		{
			RainbowWeatherPreset.Data data = _preset.data;

			_innerRoot.localPosition = data.position;
			_innerRoot.localRotation = data.rotation;
			_innerRoot.localScale    = data.scale;


			Texture2D mask = _preset.maskTexture;
			RainbowWeatherPreset.ProbableAlphaTexture
				mainTexture = _preset.mainTexture;
			Texture2D mainTextureTexture = mainTexture.texture;
			float mainTextureAlpha = mainTexture.alpha;

			_arc.Setup(mainTextureTexture, mask, mainTextureAlpha);
		}

		private void EnableInternal()
		{
			_arc.gameObject.SetActive(true);
		}

		private void DisableInternal()
		{
			// _isAlive is cleared only here, so Begin can succeed again once the fade-out has
			// finished.
			_isAlive = false;

			_arc.gameObject.SetActive(false);

			phase = kStartPhase;
		}

		#endregion

		#endregion
	}
}
