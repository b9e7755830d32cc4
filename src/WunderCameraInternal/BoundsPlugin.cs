/*
 * A DOTween plugin that tweens camera bounds by blending only their bound group. The start value
 * is the getter's current bounds, and the change value is the end bounds themselves rather than a
 * difference. Each update passes the eased progress to BoundGroupPlugin.Lerp between the start and
 * end groups, then sets the start bounds with only that group replaced.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace WunderCameraInternal
{
	/// <summary>
	/// Tweens camera bounds by tweening their bound group. The change value holds the end bounds.
	/// </summary>
	public class BoundsPlugin : ABSTweenPlugin<WunderCameraBounds, WunderCameraBounds, NoOptions>
	{
		public override WunderCameraBounds ConvertToStartValue(TweenerCore<WunderCameraBounds, WunderCameraBounds, NoOptions> t, WunderCameraBounds value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<WunderCameraBounds, WunderCameraBounds, NoOptions> t)
		{
			t.changeValue = t.endValue;
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<WunderCameraBounds> getter, DOSetter<WunderCameraBounds> setter, float elapsed, WunderCameraBounds startValue, WunderCameraBounds changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);

			var result = startValue;
			result.boundGroup = BoundGroupPlugin.Lerp(startValue.boundGroup, changeValue.boundGroup, k);
			setter(result);
		}
	}
}
