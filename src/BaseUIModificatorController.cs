/*
 * Base UI view for one modificator in a slot: it shows the icon inside frames, forwards Use,
 * Select, Unselect and Refuse to the wrapped BaseModificator, and animates its frames with
 * DOTween. Instances come from a pool, and Init must run before anything else because it caches
 * the rect transforms and records the active frame and glow sizes and thicknesses as their
 * maximums. A slot calls Acquire to show the view and Unacquire to hide it, unselect the
 * modificator and push the view back to the pool. Frame colors come from the config entry picked
 * by the current coop state.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using JetBrains.Annotations;
using DALRITRO;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;
using SC.Math;

public abstract class BaseUIModificatorController : MonoBehaviour, IPoolable<BaseUIModificatorController> {
	protected const float kFrameBlinkHalfDuration = 0.5f;
	protected const float kFrameBlinkMaxAlpha = 1.0f;
	protected const float kFrameBlinkMinAlpha = 0.25f;
	protected const float kActiveFrameDuration = 0.15f;
	protected const float kActiveFrameHalfDuration = 0.15f;
	protected const float kActiveFrameColorSwitchDelay = 0.05f;
	protected const float kBlockedAlpha = 0.36f;
	protected const float kUnblockedAlpha = 1f;
	[SerializeField] protected UIModificatorControllerConfig _config;
	[SerializeField] protected Image _icon;
	[SerializeField] protected GraphicCircle _back;
	[SerializeField] protected GraphicRing _usualFrame;
	[SerializeField] protected GraphicRing _activeFrame;
	[SerializeField] protected GraphicRing _activeGlow;
	[SerializeField] protected CanvasGroup _framesGroup;
	[SerializeField] protected CanvasGroup _commonGroup;
	protected GameObject _gameObject;
	protected BaseModificatorSlot _slot;
	protected BaseModificator _modificator;
	protected RectTransform _rectTransform;
	protected RectTransform _activeFrameRectTransform;
	protected RectTransform _activeGlowRectTransform;
	protected Thicknesses _thickness;
	protected Thicknesses _maxThickness;
	protected Vector2 _activeFrameSizeDelta;
	protected Vector2 _activeGlowSizeDelta;
	protected float _activeFrameMaxThickness;
	protected float _activeGlowMaxThickness;
	protected Tween _coopSwitchTween;
	protected Tween _blinkTween;
	protected bool _isActive;
	protected bool _isBlocked;

	/// <summary>
	/// Passed to DOTween.To so that a Thicknesses value is tweened as one unit.
	/// </summary>
	private static readonly UIModificatorInternal.ThicknessPlugin kThicknessPlugin = new UIModificatorInternal.ThicknessPlugin();
	private static readonly Vector2 kVector2Zero = Vector2.zero;

	public abstract ModificatorName name { get; }

	public bool isInPool { get; set; }
	public IPool<BaseUIModificatorController> pool { get; set; }

	/// <summary>
	/// Reset on every pop so that a reused view does not keep the offset from its previous slot.
	/// </summary>
	public virtual void OnPop() {
		_rectTransform.localPosition = Vector3.zero;
	}

	public void OnInstantiate() {}

	public virtual void OnPush() {}

	protected virtual void PushToPool() {
		if (pool != null) {
			pool.Push(this);
		}
	}

	/// <summary>
	/// Sets both ring thicknesses and scales each rect by how far its thickness lies between zero
	/// and the maximum captured in Init. For example, with a maximum frame thickness of 4 and a
	/// value of 2, the factor is 0.5 and the frame rect gets half its original sizeDelta.
	/// InverseLerp clamps values above the maximum to the full size.
	/// </summary>
	protected Thicknesses thickness {
		get { return _thickness; }
		set {
			_thickness = value;
			_activeFrame.thickness = _thickness.frame;
			_activeGlow.thickness = _thickness.glow;
			var lerpFrameFactor = Mathf.InverseLerp(0, _activeFrameMaxThickness, _thickness.frame);
			var lerpGlowFactor = Mathf.InverseLerp(0, _activeGlowMaxThickness, _thickness.glow);
			_activeFrameRectTransform.sizeDelta = MathExt.LerpClamp(kVector2Zero, _activeFrameSizeDelta, lerpFrameFactor);
			_activeGlowRectTransform.sizeDelta = MathExt.LerpClamp(kVector2Zero, _activeGlowSizeDelta, lerpGlowFactor);
		}
	}

	/// <summary>
	/// Primary and Secondary coop states each have their own colors; any other state uses the
	/// single-player colors.
	/// </summary>
	protected UIModificatorControllerConfig.Color color {
		get {
			switch (UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.state) {
				case CoopState.Primary: return _config.primary;
				case CoopState.Secondary: return _config.secondary;
				default: return _config.single;
			}
		}
	}

	public virtual bool isAvailable { get { return _modificator.isAvailable; } }
	public bool isSelected { get { return _modificator.isSelected; } }
	public bool isBlocked {
		get { return _isBlocked; }
		set {
			_isBlocked = value;
			_commonGroup.alpha = _isBlocked ? kBlockedAlpha : kUnblockedAlpha;
		}
	}
	public RectTransform rectTransform { get { return _rectTransform; } }

	/// <summary>
	/// The frame and glow sizes and thicknesses are read as they are at this moment and become the
	/// full values that the thickness setter and SwitchCoopFrame scale toward. Init therefore has
	/// to run while the rings are at full size. _thickness and _maxThickness both start at these
	/// values.
	/// </summary>
	public virtual void Init([NotNull] BaseModificator modificator) {
		_modificator = modificator;
		_gameObject = gameObject;
		_gameObject.SetActive(false);
		_rectTransform = transform as RectTransform;
		_activeFrameRectTransform = _activeFrame.transform as RectTransform;
		_activeGlowRectTransform = _activeGlow.transform as RectTransform;
		_activeFrameSizeDelta = _activeFrameRectTransform.sizeDelta;
		_activeGlowSizeDelta = _activeGlowRectTransform.sizeDelta;
		_activeFrameMaxThickness = _activeFrame.thickness;
		_activeGlowMaxThickness = _activeGlow.thickness;
		_thickness = new Thicknesses(this);
		_maxThickness = new Thicknesses(this);
		HideActiveFrame();
	}

	/// <summary>
	/// Any earlier blink is killed first. One cycle lasts one second and repeats forever; passing
	/// true to SetUpdate keeps it running while the time scale is zero.
	/// </summary>
	public void StartBlinking(bool isIndependentUpdate) {
		TweenUtility.KillSafe(_blinkTween);
		var sequence = DOTween.Sequence()
			.Append(_framesGroup.DOFade(kFrameBlinkMinAlpha, kFrameBlinkHalfDuration))
			.Append(_framesGroup.DOFade(kFrameBlinkMaxAlpha, kFrameBlinkHalfDuration))
			.SetLoops(-1)
			.SetUpdate(isIndependentUpdate);
		_blinkTween = sequence;
	}

	/// <summary>
	/// The blink ends when the current step completes rather than at once, and alpha is then forced
	/// back to full so the frames do not stay half faded. Does nothing if blinking was never
	/// started.
	/// </summary>
	public void StopBlinking() {
		if (_blinkTween != null) {
			_blinkTween.OnStepComplete(() => {
				_blinkTween.Kill();
				_framesGroup.alpha = kFrameBlinkMaxAlpha;
			});
		}
	}

	public virtual bool Use() {
		return _modificator.Use();
	}

	public void Select() {
		_modificator.Select();
	}

	public void Unselect() {
		_modificator.Unselect();
	}

	public virtual void Refuse() {
		_modificator.Refuse();
	}

	/// <summary>
	/// Only shows the view; Unacquire also unselects the modificator and returns the view to its
	/// pool when one is set.
	/// </summary>
	public void Acquire(BaseModificatorSlot slot) {
		_slot = slot;
		_gameObject.SetActive(true);
	}

	public void Unacquire() {
		_slot = null;
		_gameObject.SetActive(false);
		Unselect();
		PushToPool();
	}

	/// <summary>
	/// Shrinks the frame and glow to zero, swaps colors and glow visibility at that midpoint
	/// through UpdateActiveFrame, then waits 0.05 s and grows them back to the maximums with an
	/// overshooting ease. A switch that is still running is killed first, and OnKill clears the
	/// field so the next call starts fresh.
	/// </summary>
	public void SwitchCoopFrame() {
		if (_coopSwitchTween != null) {
			_coopSwitchTween.Kill();
		}
		var reverseTween = TweenActiveFrameThickness(Thicknesses.Zero, kActiveFrameHalfDuration)
			.OnComplete(UpdateActiveFrame);
		var tween = TweenActiveFrameThickness(_maxThickness, kActiveFrameHalfDuration)
			.SetEase(Ease.OutBack)
			.SetDelay(kActiveFrameColorSwitchDelay);
		var sequence = DOTween.Sequence();
		sequence.Append(reverseTween);
		sequence.Append(tween);
		_coopSwitchTween = sequence;
		_coopSwitchTween.OnKill(() => _coopSwitchTween = null);
	}

	/// <summary>
	/// The glow is not turned on here; UpdateActiveFrame enables it only in coop mode.
	/// </summary>
	public void ShowActiveFrame() {
		_isActive = true;
		_usualFrame.enabled = false;
		_activeFrame.enabled = true;
		UpdateActiveFrame();
	}

	public void HideActiveFrame() {
		_isActive = false;
		_usualFrame.enabled = true;
		_activeFrame.enabled = false;
		_activeGlow.enabled = false;
	}

	/// <summary>
	/// The glow shows only in coop mode while the frame is active. When this runs from
	/// SwitchCoopFrame after HideActiveFrame, the glow stays off.
	/// </summary>
	private void UpdateActiveFrame() {
		var currentColor = color;
		_activeFrame.color = currentColor.activeFrame;
		_activeGlow.color = currentColor.activeFrameGlow;
		_activeGlow.enabled = CoopMode.Coop == UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.mode && _isActive;
	}

	private Tween TweenActiveFrameThickness(Thicknesses endValue, float duration) {
		return DOTween.To(kThicknessPlugin, () => _thickness, x => thickness = x, endValue, duration);
	}

	/// <summary>
	/// Frame and glow ring thicknesses, tweened together. The owner constructor reads the rings'
	/// current values.
	/// </summary>
	public struct Thicknesses {
		public readonly static Thicknesses Zero = new Thicknesses(0f, 0f);
		public float frame;
		public float glow;

		public Thicknesses(float frame, float glow) {
			this.frame = frame;
			this.glow = glow;
		}

		public Thicknesses(BaseUIModificatorController owner) {
			frame = owner._activeFrame.thickness;
			glow = owner._activeGlow.thickness;
		}
	}
}
