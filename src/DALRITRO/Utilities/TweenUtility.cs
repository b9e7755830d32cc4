using DG.Tweening;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Tween helpers that tolerate a null or already finished tween, plus a few ready-made tweens.
	/// </summary>
	public static class TweenUtility
	{
		/// <summary>
		/// Kills the tween when it exists and is still alive; with complete set it first jumps to
		/// the end values.
		/// </summary>
		public static void KillSafe(this Tween tween, bool complete = false)
		{
			if (tween != null && tween.IsActive())
			{
				tween.Kill(complete);
			}
		}

		public static void CompleteSafe(this Tween tween)
		{
			if (tween != null && tween.IsActive())
			{
				tween.Complete();
			}
		}

		/// <summary>
		/// Calls the callback once after delay seconds; killing the returned tween cancels the call.
		/// </summary>
		public static Tween DelayedCall(TweenCallback callback, float delay)
		{
			return DOTween.Sequence().AppendInterval(delay).AppendCallback(callback);
		}

		/// <summary>
		/// Swings the local rotation count times around its current value, alternating the sign of
		/// amplitude and shrinking it each swing, then returns to the start; lasts duration seconds.
		/// </summary>
		public static Sequence MakeOscillationSequence(this Transform target, Vector3 amplitude, int count, float duration)
		{
			Vector3 start = target.localEulerAngles;
			float step = duration / (count + 1);
			Sequence sequence = DOTween.Sequence();

			for (int i = 0; i < count; ++i)
			{
				float fade = 1f - (float)i / count;
				Vector3 offset = (i % 2 == 0 ? amplitude : -amplitude) * fade;
				sequence.Append(target.DOLocalRotate(start + offset, step));
			}
			sequence.Append(target.DOLocalRotate(start, step));

			return sequence;
		}
	}
}
