// Stand-in for the engine's coroutine handle and yield instructions; EngineLoop resumes coroutines according to them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool finished;
		internal bool running;

		// What the coroutine waits on.
		internal CoroutineWait wait;
		internal int yieldFrame;
		internal double resumeTime;
		internal Coroutine waitedCoroutine;
		internal AsyncOperation waitedOperation;

		internal Coroutine()
		{
		}
	}

	internal enum CoroutineWait
	{
		NextFrame,
		Seconds,
		EndOfFrame,
		FixedUpdate,
		Coroutine,
		AsyncOperation
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return this.keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private float waitUntilTime = -1f;

		public WaitForSecondsRealtime(float time)
		{
			this.waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (this.waitUntilTime < 0f)
				{
					// The deadline here is measured on the stub's frame-driven
					// realtimeSinceStartup, so the wait can end only when the host advances that
					// clock, not as real time passes as in Unity.
					this.waitUntilTime = Time.realtimeSinceStartup + this.waitTime;
				}
				bool waiting = Time.realtimeSinceStartup < this.waitUntilTime;
				if (!waiting)
				{
					this.waitUntilTime = -1f;
				}
				return waiting;
			}
		}

		public override void Reset()
		{
			this.waitUntilTime = -1f;
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !this.predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate)
		{
			this.predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return this.predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		private Action<AsyncOperation> completedHandlers;
		internal bool done;
		internal float progressValue;
		private bool allowActivation = true;

		public bool isDone
		{
			get { return this.done; }
		}

		public float progress
		{
			get { return this.progressValue; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation
		{
			get { return this.allowActivation; }
			set { this.allowActivation = value; }
		}

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (this.done)
				{
					value(this);
				}
				else
				{
					this.completedHandlers += value;
				}
			}
			remove { this.completedHandlers -= value; }
		}

		internal void Complete()
		{
			this.done = true;
			this.progressValue = 1f;
			Action<AsyncOperation> handlers = this.completedHandlers;
			this.completedHandlers = null;
			if (handlers != null)
			{
				try
				{
					handlers(this);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
