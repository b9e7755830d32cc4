// Stand-in for the library's Tweener and TweenerCore: one value read by a getter, eased by a plugin, written by a setter.
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;

namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
			this.easeType = Ease.OutQuad;
		}

		// Replaces start and end values (and the duration when positive); the tween keeps its place in time.
		public abstract Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f);
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T2 startValue;
		public T2 endValue;
		public T2 changeValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;
		internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;

		internal TweenerCore(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration)
		{
			this.tweenPlugin = plugin;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
		}

		internal override void Startup()
		{
			this.startValue = this.tweenPlugin.ConvertToStartValue(this, this.getter());
			this.tweenPlugin.SetChangeValue(this);
		}

		internal override void Render(float fromPosition, float toPosition, bool fresh)
		{
			this.tweenPlugin.EvaluateAndApply(this.plugOptions, this, false, this.getter, this.setter, toPosition, this.startValue, this.changeValue, this.duration, false, UpdateNotice.None);
		}

		public override Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration = -1f)
		{
			this.startupDone = true;
			this.startValue = (T2)newStartValue;
			this.endValue = (T2)newEndValue;
			if (newDuration > 0f)
			{
				this.duration = newDuration;
			}
			this.tweenPlugin.SetChangeValue(this);
			return this;
		}
	}
}
