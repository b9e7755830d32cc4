/*
 * Serializable pairing of an ease preset with an AnimationCurve. The curve constructor marks the
 * ease Custom, and the other constructors store a linear 0→1 curve. Default hands out a clone of a
 * shared static value, so callers can edit it without changing DefaultShared.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Text;
using System;
using DALRITRO.Utilities;
using UnityEngine;

[Serializable]
public struct EaseCurve
{
	public enum Ease
	{
		/// <summary>
		/// Custom is the zero value, so a default-initialized EaseCurve has ease Custom and a null
		/// curve.
		/// </summary>
		Custom,
		Linear = 1,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce,
		Flash,
		InFlash,
		OutFlash,
		InOutFlash,
	}


	public static readonly EaseCurve DefaultShared = new EaseCurve () {
		_ease = Ease.Linear,
		_curve = AnimationCurve.Linear (.0f, .0f, 1.0f, 1.0f)
	};

	public static EaseCurve Default {
		get {
			return DefaultShared.Clone ();
		}
	}


	[SerializeField]
	private Ease _ease;
	[SerializeField]
	private AnimationCurve _curve;


	public EaseCurve (Ease ease)
	{
		_ease = ease;
		_curve = AnimationCurve.Linear (.0f, .0f, 1.0f, 1.0f);
	}

	public EaseCurve (DG.Tweening.Ease ease)
	{
		_ease = ease.Convert ();
		_curve = AnimationCurve.Linear (.0f, .0f, 1.0f, 1.0f);
	}

	public EaseCurve (AnimationCurve curve)
	{
		_ease = Ease.Custom;
		_curve = curve;
	}


	/// <summary>
	/// Copying the struct copies only the curve reference, so the curve is replaced with
	/// _curve.Clone to detach the copy from the source.
	/// </summary>
	public EaseCurve Clone ()
	{
		var easeCurve = this;


		easeCurve._curve = _curve.Clone ();


		return easeCurve;
	}


	public Ease ease {
		get {
			return _ease;
		}

		set {
			_ease = value;
		}
	}

	public AnimationCurve curve {
		get {
			return _curve;
		}

		set {
			_curve = value;
		}
	}
}
