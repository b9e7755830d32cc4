/*
 * Bridges the project's EaseCurve setting and DOTween's Ease enum. SetEase applies either the
 * custom animation curve or the mapped preset ease to any tween, then returns that same tween for
 * chaining. The two Convert methods map each named preset one to one in either direction. Custom
 * on one side pairs with Ease.Unset on the other, and that pair also takes any value that has no
 * listed case.
 */
using DG.Tweening;

public static class EaseCurveExt
{
	public static T SetEase<T>(this T t, EaseCurve easeCurve) where T : Tween
	{
		var ease = easeCurve.ease;
		var curve = easeCurve.curve;

		// A custom curve is applied only when the mode is Custom and a curve is assigned. Custom
		// with a null curve falls through to Convert, which yields Ease.Unset.
		if (EaseCurve.Ease.Custom == ease && null != curve)
		{
			t.SetEase(curve);
		}
		else
		{
			// For example, EaseCurve.Ease.InQuad becomes DOTween's Ease.InQuad.
			t.SetEase(Convert(ease));
		}

		// Returns the tween it was given, typed as the caller's tween type, so calls can keep
		// chaining.
		return t;
	}

	/// <summary>
	/// Maps each named preset to the DOTween ease of the same name by an explicit case for each
	/// one. The enum is never cast, so the mapping does not depend on how either enum numbers its
	/// members.
	/// </summary>
	public static Ease Convert(EaseCurve.Ease ease)
	{
		switch (ease)
		{
			case EaseCurve.Ease.Linear: return Ease.Linear;
			case EaseCurve.Ease.InSine: return Ease.InSine;
			case EaseCurve.Ease.OutSine: return Ease.OutSine;
			case EaseCurve.Ease.InOutSine: return Ease.InOutSine;
			case EaseCurve.Ease.InQuad: return Ease.InQuad;
			case EaseCurve.Ease.OutQuad: return Ease.OutQuad;
			case EaseCurve.Ease.InOutQuad: return Ease.InOutQuad;
			case EaseCurve.Ease.InCubic: return Ease.InCubic;
			case EaseCurve.Ease.OutCubic: return Ease.OutCubic;
			case EaseCurve.Ease.InOutCubic: return Ease.InOutCubic;
			case EaseCurve.Ease.InQuart: return Ease.InQuart;
			case EaseCurve.Ease.OutQuart: return Ease.OutQuart;
			case EaseCurve.Ease.InOutQuart: return Ease.InOutQuart;
			case EaseCurve.Ease.InQuint: return Ease.InQuint;
			case EaseCurve.Ease.OutQuint: return Ease.OutQuint;
			case EaseCurve.Ease.InOutQuint: return Ease.InOutQuint;
			case EaseCurve.Ease.InExpo: return Ease.InExpo;
			case EaseCurve.Ease.OutExpo: return Ease.OutExpo;
			case EaseCurve.Ease.InOutExpo: return Ease.InOutExpo;
			case EaseCurve.Ease.InCirc: return Ease.InCirc;
			case EaseCurve.Ease.OutCirc: return Ease.OutCirc;
			case EaseCurve.Ease.InOutCirc: return Ease.InOutCirc;
			case EaseCurve.Ease.InElastic: return Ease.InElastic;
			case EaseCurve.Ease.OutElastic: return Ease.OutElastic;
			case EaseCurve.Ease.InOutElastic: return Ease.InOutElastic;
			case EaseCurve.Ease.InBack: return Ease.InBack;
			case EaseCurve.Ease.OutBack: return Ease.OutBack;
			case EaseCurve.Ease.InOutBack: return Ease.InOutBack;
			case EaseCurve.Ease.InBounce: return Ease.InBounce;
			case EaseCurve.Ease.OutBounce: return Ease.OutBounce;
			case EaseCurve.Ease.InOutBounce: return Ease.InOutBounce;
			case EaseCurve.Ease.Flash: return Ease.Flash;
			case EaseCurve.Ease.InFlash: return Ease.InFlash;
			case EaseCurve.Ease.OutFlash: return Ease.OutFlash;
			case EaseCurve.Ease.InOutFlash: return Ease.InOutFlash;

			// Custom has no DOTween preset, so it shares the default branch with any unlisted
			// value.
			case EaseCurve.Ease.Custom:
			default: return Ease.Unset;
		}
	}

	/// <summary>
	/// Extension on DOTween's Ease that maps back to EaseCurve.Ease. For every listed preset, a
	/// round trip through both Convert methods returns the starting value; Custom goes to Unset and
	/// comes back as Custom.
	/// </summary>
	public static EaseCurve.Ease Convert(this Ease ease)
	{
		switch (ease)
		{
			case Ease.Linear: return EaseCurve.Ease.Linear;
			case Ease.InSine: return EaseCurve.Ease.InSine;
			case Ease.OutSine: return EaseCurve.Ease.OutSine;
			case Ease.InOutSine: return EaseCurve.Ease.InOutSine;
			case Ease.InQuad: return EaseCurve.Ease.InQuad;
			case Ease.OutQuad: return EaseCurve.Ease.OutQuad;
			case Ease.InOutQuad: return EaseCurve.Ease.InOutQuad;
			case Ease.InCubic: return EaseCurve.Ease.InCubic;
			case Ease.OutCubic: return EaseCurve.Ease.OutCubic;
			case Ease.InOutCubic: return EaseCurve.Ease.InOutCubic;
			case Ease.InQuart: return EaseCurve.Ease.InQuart;
			case Ease.OutQuart: return EaseCurve.Ease.OutQuart;
			case Ease.InOutQuart: return EaseCurve.Ease.InOutQuart;
			case Ease.InQuint: return EaseCurve.Ease.InQuint;
			case Ease.OutQuint: return EaseCurve.Ease.OutQuint;
			case Ease.InOutQuint: return EaseCurve.Ease.InOutQuint;
			case Ease.InExpo: return EaseCurve.Ease.InExpo;
			case Ease.OutExpo: return EaseCurve.Ease.OutExpo;
			case Ease.InOutExpo: return EaseCurve.Ease.InOutExpo;
			case Ease.InCirc: return EaseCurve.Ease.InCirc;
			case Ease.OutCirc: return EaseCurve.Ease.OutCirc;
			case Ease.InOutCirc: return EaseCurve.Ease.InOutCirc;
			case Ease.InElastic: return EaseCurve.Ease.InElastic;
			case Ease.OutElastic: return EaseCurve.Ease.OutElastic;
			case Ease.InOutElastic: return EaseCurve.Ease.InOutElastic;
			case Ease.InBack: return EaseCurve.Ease.InBack;
			case Ease.OutBack: return EaseCurve.Ease.OutBack;
			case Ease.InOutBack: return EaseCurve.Ease.InOutBack;
			case Ease.InBounce: return EaseCurve.Ease.InBounce;
			case Ease.OutBounce: return EaseCurve.Ease.OutBounce;
			case Ease.InOutBounce: return EaseCurve.Ease.InOutBounce;
			case Ease.Flash: return EaseCurve.Ease.Flash;
			case Ease.InFlash: return EaseCurve.Ease.InFlash;
			case Ease.OutFlash: return EaseCurve.Ease.OutFlash;
			case Ease.InOutFlash: return EaseCurve.Ease.InOutFlash;

			// Unset and any DOTween ease without a case here become Custom. SetEase then treats
			// that as a request for a curve and, with no curve, as Unset again.
			case Ease.Unset:
			default: return EaseCurve.Ease.Custom;
		}
	}
}
