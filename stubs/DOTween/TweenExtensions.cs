// Stand-in for the library's control and query methods on tweens (play, pause, kill, complete, elapsed, waiting).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active || t.sequenceParent != null)
			{
				return;
			}
			if (complete)
			{
				TweenExtensions.Complete(t);
			}
			t.Kill();
		}

		public static void Complete(this Tween t)
		{
			if (t == null || !t.active || t.sequenceParent != null || t.hasInfiniteLoops)
			{
				return;
			}
			t.delayComplete = true;
			t.Goto(t.fullDuration);
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null)
			{
				// This stub only clears isPlaying and invokes no callback, unlike DOTween, whose
				// Pause also invokes the tween's onPause callback when the tween was playing.
				t.isPlaying = false;
			}
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.sequenceParent == null && !t.isComplete)
			{
				// This stub only sets isPlaying and invokes no callback, unlike DOTween, whose
				// Play can also invoke the tween's onPlay callback. This stub also looks only at
				// isComplete and ignores whether the tween runs backwards.
				t.isPlaying = true;
			}
			return t;
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (t == null || !t.active || t.sequenceParent != null)
			{
				return;
			}
			t.Rewind(includeDelay);
			t.isPlaying = true;
		}

		public static void GotoWaypoint(this Tween t, int waypointIndex, bool andPlay = false)
		{
			TweenerCore<Vector3, Path, PathOptions> pathTween = t as TweenerCore<Vector3, Path, PathOptions>;
			if (pathTween == null || !pathTween.active || pathTween.sequenceParent != null)
			{
				return;
			}
			pathTween.EnsureStartup();
			float loopPosition = pathTween.changeValue.WaypointPercentage(waypointIndex) * pathTween.duration;
			int completedLoops = Math.Min(pathTween.CompletedLoopsCount(), pathTween.hasInfiniteLoops ? int.MaxValue : pathTween.loops - 1);
			pathTween.delayComplete = true;
			pathTween.isComplete = false;
			pathTween.fullPosition = (double)completedLoops * pathTween.duration;
			pathTween.Goto(pathTween.fullPosition + loopPosition);
			pathTween.isPlaying = andPlay && !pathTween.isComplete;
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.isPlaying;
		}

		public static bool IsComplete(this Tween t)
		{
			return t != null && t.active && t.isComplete;
		}

		public static int CompletedLoops(this Tween t)
		{
			return t != null && t.active ? t.CompletedLoopsCount() : 0;
		}

		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (t == null || !t.active)
			{
				return 0f;
			}
			return includeLoops ? t.fullDuration : t.duration;
		}

		public static float Elapsed(this Tween t, bool includeLoops = true)
		{
			if (t == null || !t.active)
			{
				return 0f;
			}
			if (includeLoops)
			{
				return (float)t.fullPosition;
			}
			if (t.isComplete)
			{
				return t.duration;
			}
			return (float)(t.fullPosition - (double)t.CompletedLoopsCount() * t.duration);
		}

		public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
		{
			if (t == null || !t.active)
			{
				return 0f;
			}
			if (t.hasInfiniteLoops)
			{
				includeLoops = false;
			}
			float total = includeLoops ? t.fullDuration : t.duration;
			if (total <= 0f)
			{
				return t.isComplete ? 1f : 0f;
			}
			return TweenExtensions.Elapsed(t, includeLoops) / total;
		}

		public static YieldInstruction WaitForCompletion(this Tween t)
		{
			if (t == null || !t.active)
			{
				return null;
			}
			return TweenManager.StartWait(t, x => !x.isComplete);
		}

		public static YieldInstruction WaitForElapsedLoops(this Tween t, int elapsedLoops)
		{
			if (t == null || !t.active)
			{
				return null;
			}
			return TweenManager.StartWait(t, x => x.CompletedLoopsCount() < elapsedLoops);
		}

		// Waits until the tween has played to the given time (loops included, delay excluded).
		public static YieldInstruction WaitForPosition(this Tween t, float position)
		{
			if (t == null || !t.active)
			{
				return null;
			}
			return TweenManager.StartWait(t, x => !x.isComplete && x.fullPosition < position);
		}

		public static YieldInstruction WaitForStart(this Tween t)
		{
			if (t == null || !t.active)
			{
				return null;
			}
			return TweenManager.StartWait(t, x => !x.playedOnce);
		}
	}
}
