// Stand-in for the library's plugin base: how a value type is started, changed and evaluated.
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

namespace DG.Tweening.Plugins.Core
{
	public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
	{
		public virtual void Reset(TweenerCore<T1, T2, TPlugOptions> t)
		{
		}

		public virtual void SetFrom(TweenerCore<T1, T2, TPlugOptions> t, bool isRelative)
		{
		}

		public virtual void SetFrom(TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue, bool setImmediately)
		{
		}

		public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);

		public virtual void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t)
		{
		}

		public abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);

		/// <summary>
		/// Returns the speed itself here, while in the library this method is abstract and each
		/// plugin derives a duration from the change value and the speed.
		/// </summary>
		public virtual float GetSpeedBasedDuration(TPlugOptions options, float unitsXSecond, T2 changeValue)
		{
			return unitsXSecond;
		}

		public abstract void EvaluateAndApply(TPlugOptions options, Tween t, bool isRelative, DOGetter<T1> getter, DOSetter<T1> setter, float elapsed, T2 startValue, T2 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice);
	}
}
