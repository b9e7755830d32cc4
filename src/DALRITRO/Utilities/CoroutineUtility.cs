using System;
using System.Collections;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Delayed, frame-end and repeated actions run as coroutines, and a stop that tolerates a null
	/// coroutine.
	/// </summary>
	public static class CoroutineUtility
	{
		/// <summary>
		/// Yield this to resume after the next physics step.
		/// </summary>
		public static readonly WaitForFixedUpdate fixedUpdate = new WaitForFixedUpdate();

		/// <summary>
		/// Yield this to resume at the end of the current frame.
		/// </summary>
		public static readonly WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();

		/// <summary>
		/// Waits waitTime seconds (scaled time); waitTime can be changed while it waits, and the
		/// wait restarts from that moment.
		/// </summary>
		public class WaitForSecondsExposed : CustomYieldInstruction
		{
			private float _waitTime;
			private float _startTime;

			public WaitForSecondsExposed(float waitTime)
			{
				this.waitTime = waitTime;
			}

			public float waitTime
			{
				get { return this._waitTime; }
				set
				{
					this._waitTime = value;
					this._startTime = Time.time;
				}
			}

			public override bool keepWaiting
			{
				get { return Time.time - this._startTime < this._waitTime; }
			}
		}

		/// <summary>
		/// Stops the coroutine when there is one and clears the reference.
		/// </summary>
		public static void StopCoroutineSafe(this MonoBehaviour behaviour, ref Coroutine coroutine)
		{
			if (coroutine != null)
			{
				behaviour.StopCoroutine(coroutine);
				coroutine = null;
			}
		}

		/// <summary>
		/// Runs action after delay seconds, of scaled time or, with scaledTime false, of real time.
		/// </summary>
		public static Coroutine Invoke(this MonoBehaviour behaviour, Action action, float delay, bool scaledTime = true)
		{
			IEnumerator routine = scaledTime ? DelayedAction(action, delay) : DelayedActionRealtime(action, delay);
			return behaviour.StartCoroutine(routine);
		}

		public static Coroutine InvokeFrameEnd(this MonoBehaviour behaviour, Action action)
		{
			return behaviour.StartCoroutine(FrameEndAction(action));
		}

		public static Coroutine InvokeNextFrame(this MonoBehaviour behaviour, Action action)
		{
			return behaviour.StartCoroutine(NextFrameAction(action));
		}

		/// <summary>
		/// Runs action after delay seconds and then every interval seconds until stopped.
		/// </summary>
		public static Coroutine InvokeRepeating(MonoBehaviour behaviour, Action action, float delay, float interval)
		{
			return behaviour.StartCoroutine(RepeatingAction(action, delay, interval));
		}

		public static IEnumerator DelayedAction(Action action, float delay)
		{
			yield return new WaitForSeconds(delay);
			action();
		}

		public static IEnumerator DelayedActionRealtime(Action action, float delay)
		{
			yield return new WaitForSecondsRealtime(delay);
			action();
		}

		public static IEnumerator FrameEndAction(Action action)
		{
			yield return new WaitForEndOfFrame();
			action();
		}

		/// <summary>
		/// Runs action every frame for duration seconds, then runs endAction once.
		/// </summary>
		public static IEnumerator RepeatedAction(Action action, Action endAction, float duration)
		{
			float endTime = Time.time + duration;
			while (Time.time < endTime)
			{
				action();
				yield return null;
			}
			endAction();
		}

		private static IEnumerator NextFrameAction(Action action)
		{
			yield return null;
			action();
		}

		private static IEnumerator RepeatingAction(Action action, float delay, float interval)
		{
			yield return new WaitForSeconds(delay);
			while (true)
			{
				action();
				yield return new WaitForSeconds(interval);
			}
		}
	}
}
