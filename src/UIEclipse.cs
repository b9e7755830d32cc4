/*
 * Drives a full-screen RawImage overlay whose alpha fades with DOTween. The public From, To and
 * Paint calls each abort any running fade and reset a single private Worker to defaults taken from
 * the image's current color. They then return that Worker as the IEclipse builder; the caller
 * chains settings onto it and calls Fade to start the tween. The Worker owns the tween, so running
 * state, progress, waiting, boosting and aborting all go through it.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <inheritdoc cref="Eclipseable{IEclipse}"/>
[RequireComponent(typeof(RawImage))]
public class UIEclipse : Eclipseable<IEclipse> {
	#region Constants

	private const float kMaxProgress = 1f;

	#endregion

	#region Fields

	private RawImage _image;
	private Worker _worker;
	private bool _isInited;

	#endregion

	#region Unity Methods

	/// <summary>
	/// Kills the worker's tweens so they stop animating the image once the component is destroyed.
	/// </summary>
	private void OnDestroy() {
		if (_worker != null) {
			_worker.Abort();
		}
	}
	
	private void Awake() {
		Init();
	}

	#endregion

	#region Properties

	public bool isRunning {
		get { return _worker != null && _worker.isRunning; }
	}

	public float progress {
		// Reads 1 whenever no fade is playing, including before the first fade.
		get { return _worker != null ? _worker.progress : kMaxProgress; }
	}

	public YieldInstruction wait {
		get { return _worker != null ? _worker.WaitForCompletion() : null; }
	}

	#endregion

	/// <summary>
	/// The Worker is created along with the component, so the builder methods always have one to
	/// reset.
	/// </summary>
	protected UIEclipse() {
		_worker = new Worker(this);
	}

	/// <summary>
	/// Runs only once; later calls return at once. It stretches the image over its whole parent
	/// with zero offsets and leaves it disabled, clear and ignoring raycasts.
	/// </summary>
	public void Init() {
		if (_isInited) {
			return;
		}

		_isInited = true;

		_image = GetComponent<RawImage>();
		_image.enabled = false;
		_image.raycastTarget = false;
		_image.color = Color.clear;

		var rt = _image.rectTransform;
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.pivot = new Vector2(0.5f, 0.5f);
		rt.offsetMin = Vector2.zero;
		rt.offsetMax = Vector2.zero;
	}

	#region Eclipseable<IEclipse>

	public override void Abort() {
		_worker.Abort();
	}

	public override void Show() {
		_image.enabled = true;
		_image.SetAlpha(1f);
	}

	public override void Hide() {
		_image.enabled = false;
		_image.SetAlpha(0f);
	}

	public override void Boost(float speed, float duration = 0f) {
		_worker.Boost(speed, duration);
	}

	#endregion

	#region IEclipseBuilder

	/// <summary>
	/// Each builder entry point starts a fresh chain: SetDefaults throws away whatever the previous
	/// chain set up.
	/// </summary>
	public override IEclipse From(float fromAlpha) {
		_worker.SetDefaults();
		_worker.SetFrom(fromAlpha);

		return _worker;
	}

	public override IEclipse To(float toAlpha) {
		_worker.SetDefaults();
		_worker.SetTo(toAlpha);

		return _worker;
	}

	public override IEclipse Paint(Color color) {
		_worker.SetDefaults();
		_worker.Paint(color);

		return _worker;
	}

	#endregion

	#region Inner Types

	private class Worker : IEclipse {
		#region Fields

		private readonly UIEclipse _owner;
		private float _fromAlpha;
		private float _toAlpha;
		private float _delay;
		private float _duration;
		private Color _color;
		private EaseCurve _easeCurve;
		private bool _ignoreTimeScale;
		private TweenCallback _onComplete;
		private Tween _tween;
		private Tween _boostTween;

		#endregion

		#region Properties

		public bool isRunning {
			get { return _tween != null && _tween.IsPlaying(); }
		}

		public float progress {
			get { return _tween != null && _tween.IsPlaying() ? _tween.ElapsedPercentage() : kMaxProgress; }
		}

		#endregion

		public Worker(UIEclipse owner) {
			_owner = owner;
		}

		#region Interface

		public void SetDefaults() {
			// Aborting first stops an old fade from writing alpha over the values read next.
			Abort();

			_color = _owner._image.color;
			_fromAlpha = _owner._image.color.a;
			// Defaults are a fade from the current alpha to 0, with no delay or duration, linear
			// easing and time scale ignored.
			_toAlpha = 0f;
			_delay = 0f;
			_duration = 0f;
			_easeCurve = new EaseCurve(Ease.Linear);
			_ignoreTimeScale = true;
			_onComplete = null;
		}

		public void SetFrom(float fromAlpha) {
			_fromAlpha = Mathf.Clamp01(fromAlpha);
		}

		public void SetTo(float toAlpha) {
			_toAlpha = Mathf.Clamp01(toAlpha);
		}

		public void SetColor(Color opaqueColor) {
			_color = opaqueColor;
		}

		public void Abort() {
			if (_boostTween != null) {
				_boostTween.Kill();
			}

			if (_tween != null) {
				_tween.Kill();
			}
		}

		public IEclipse To(float toAlpha) {
			_toAlpha = Mathf.Clamp01(toAlpha);

			return this;
		}

		public IEclipse From(float fromAlpha) {
			_fromAlpha = Mathf.Clamp01(fromAlpha);

			return this;
		}

		public IEclipse Paint(Color opaqueColor) {
			_color = opaqueColor;

			return this;
		}

		public IEclipse Wait(float delay) {
			_delay = delay;

			return this;
		}

		public IEclipse During(float duration) {
			_duration = duration;

			return this;
		}

		public IEclipse Easing(Ease ease) {
			_easeCurve.ease = EaseCurveExt.Convert(ease);

			return this;
		}

		public IEclipse Easing(AnimationCurve curve) {
			_easeCurve.curve = curve;

			return this;
		}

		public IEclipse Easing(EaseCurve easeCurve) {
			_easeCurve = easeCurve;

			return this;
		}

		public IEclipse RespectTimeScale() {
			_ignoreTimeScale = false;

			return this;
		}

		public IEclipse OnComplete(TweenCallback onComplete) {
			_onComplete = onComplete;

			return this;
		}

		public void Fade() {
			var image = _owner._image;
			image.enabled = true;
			image.color = _color;
			image.SetAlpha(_fromAlpha);
			// SetUpdate(true) makes the tween run independently of Time.timeScale. Calling
			// RespectTimeScale turns that flag off, tying the fade to game time.
			_tween = image
				.DOFade(_toAlpha, _duration)
				.SetEase(_easeCurve)
				.SetDelay(_delay)
				.SetUpdate(_ignoreTimeScale)
				.OnComplete(OnComplete);
		}

		public void Show() {
			_owner._image.color = _color;
			_owner.Show();
		}

		public void Hide() {
			_owner.Hide();
		}

		public void Boost(float speed, float duration = 0f) {
			// Has no effect unless a fade is playing. A zero or negative duration sets the speed
			// at once. Otherwise the time scale is tweened to speed over duration, replacing any
			// earlier boost.
			if (isRunning) {
				if (duration <= 0f) {
					_tween.timeScale = speed;
				} else {
					_boostTween.KillSafe();
					_boostTween = _tween.DOTimeScale(speed, duration);
				}
			}
		}

		public YieldInstruction WaitForCompletion() {
			return _tween != null ? _tween.WaitForCompletion() : null;
		}

		#endregion

		private void OnComplete() {
			var image = _owner._image;
			// Keeps the image enabled only if the fade ended visible, so a fade to 0 hides it.
			image.enabled = image.color.a > 0f;

			_onComplete.InvokeSafe();
		}
	}

	#endregion
}
