// Stand-in for the library's chained settings on tweens and sequences (ease, loops, delay, callbacks, sequencing).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			if (t != null && t.active)
			{
				t.autoKill = autoKillOnCompletion;
			}
			return t;
		}

		// Recycling only saves allocations; a finished tween here is simply dropped.
		public static T SetRecyclable<T>(this T t) where T : Tween
		{
			return t;
		}

		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return TweenSettingsExtensions.SetLoops(t, loops, LoopType.Restart);
		}

		/// <summary>
		/// Unlike the library, where loops set after a tween has started have no effect, this stub
		/// applies them at any time while the tween is active.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t == null || !t.active)
			{
				return t;
			}
			if (loops < -1)
			{
				loops = -1;
			}
			else if (loops == 0)
			{
				loops = 1;
			}
			t.loops = t.sequenceParent != null && loops < 0 ? 1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.easeType = ease;
				t.customEase = null;
			}
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if (t != null && t.active)
			{
				t.easeType = Ease.INTERNAL_Custom;
				t.customEase = animCurve;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null)
			{
				t.delay = delay;
				t.delayComplete = delay <= 0f;
			}
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && t.active)
			{
				t.isIndependentUpdate = isIndependentUpdate;
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onStart = action;
			}
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onUpdate = action;
			}
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onStepComplete = action;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onComplete = action;
			}
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active)
			{
				t.onKill = action;
			}
			return t;
		}

		// Closes the path back to its starting point.
		public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath)
		{
			if (t != null && t.active)
			{
				t.plugOptions.isClosedPath = closePath;
			}
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (TweenSettingsExtensions.CanAdd(s, t))
			{
				s.AddTween(s.duration, t);
			}
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			if (TweenSettingsExtensions.CanAdd(s, t))
			{
				s.AddTween(atPosition, t);
			}
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (s != null && s.active && !s.startupDone)
			{
				s.duration += interval;
			}
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			if (s != null && s.active && !s.startupDone && callback != null)
			{
				s.AddCallback(s.duration, callback);
			}
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			if (s != null && s.active && !s.startupDone && callback != null)
			{
				s.AddCallback(atPosition, callback);
			}
			return s;
		}

		// A tween can join one sequence only, before either has started.
		private static bool CanAdd(Sequence s, Tween t)
		{
			return s != null && s.active && !s.startupDone && t != null && t.active && t != s && t.sequenceParent == null && !t.startupDone;
		}
	}
}
