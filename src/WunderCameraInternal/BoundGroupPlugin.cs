using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace WunderCameraInternal
{
	/// <summary>
	/// Tweens a bound group: each of its three bounds is interpolated on its own. The change value
	/// holds the end group, since a group cannot be subtracted.
	/// </summary>
	public class BoundGroupPlugin : ABSTweenPlugin<BoundGroup, BoundGroup, NoOptions>
	{
		public override BoundGroup ConvertToStartValue(TweenerCore<BoundGroup, BoundGroup, NoOptions> t, BoundGroup value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<BoundGroup, BoundGroup, NoOptions> t)
		{
			t.changeValue = t.endValue;
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<BoundGroup> getter, DOSetter<BoundGroup> setter, float elapsed, BoundGroup startValue, BoundGroup changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			setter(Lerp(startValue, changeValue, k));
		}

		public static BoundGroup Lerp(BoundGroup from, BoundGroup to, float k)
		{
			return new BoundGroup(Lerp(from.narrow, to.narrow, k), Lerp(from.wide, to.wide, k), Lerp(from.ultra, to.ultra, k));
		}

		/// <summary>
		/// Unclamped, so eases that overshoot carry the bound past its end.
		/// </summary>
		public static Bound Lerp(Bound from, Bound to, float k)
		{
			var result = new Bound();
			result.position = Vector2.LerpUnclamped(from.position, to.position, k);
			result.size = Vector2.LerpUnclamped(from.size, to.size, k);
			result.aspect = Mathf.LerpUnclamped(from.aspect, to.aspect, k);
			return result;
		}
	}
}
