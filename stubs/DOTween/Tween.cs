// Stand-in for the library's Tween: the shared timeline of tweeners and sequences (delay, loops, callbacks, play state).
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public float timeScale = 1f;
		public float easeOvershootOrAmplitude = 1.70158f;
		public float easePeriod;

		internal object target;
		internal Ease easeType;
		internal AnimationCurve customEase;
		internal LoopType loopType = LoopType.Restart;
		internal int loops = 1;
		internal float delay;
		internal float duration;
		internal bool autoKill = true;
		internal bool isIndependentUpdate;
		internal Sequence sequenceParent;

		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		internal TweenCallback onStepComplete;
		internal TweenCallback onComplete;
		internal TweenCallback onKill;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal bool playedOnce;
		internal bool delayComplete;
		internal double elapsedDelay;
		// Time played since the start, loops included, delay excluded (summed in double so frame times add up exactly enough).
		internal double fullPosition;
		// Whether the current loop has been rendered at least once (a sequence fires its callbacks at 0 only then).
		internal bool loopRendered;

		internal bool hasInfiniteLoops
		{
			get { return this.loops < 0; }
		}

		internal float fullDuration
		{
			get { return this.hasInfiniteLoops ? float.PositiveInfinity : this.duration * this.loops; }
		}

		// Reads start values from the targets when the tween first plays.
		internal abstract void Startup();

		// Shows the tween at the given time inside one loop (already mirrored for yoyo loops).
		// 'fresh' is true the first time a loop is rendered.
		internal abstract void Render(float fromPosition, float toPosition, bool fresh);

		// Puts everything back at the start of a loop (sequences rewind their nested tweens).
		internal virtual void RewindLoop()
		{
		}

		internal int CompletedLoopsCount()
		{
			if (this.isComplete)
			{
				return this.loops;
			}
			if (this.duration <= 0f)
			{
				return 0;
			}
			return (int)Math.Floor(this.fullPosition / this.duration);
		}

		// Index of the loop being played and the time inside it.
		private void Split(double position, bool complete, out int loopIndex, out float loopPosition)
		{
			if (complete)
			{
				loopIndex = Math.Max(0, this.loops - 1);
				loopPosition = this.duration;
				return;
			}
			if (this.duration <= 0f)
			{
				loopIndex = 0;
				loopPosition = 0f;
				return;
			}
			loopIndex = (int)Math.Floor(position / this.duration);
			loopPosition = (float)(position - (double)loopIndex * this.duration);
		}

		private float Mirror(int loopIndex, float loopPosition)
		{
			if (this.loopType == LoopType.Yoyo && loopIndex % 2 == 1)
			{
				return this.duration - loopPosition;
			}
			return loopPosition;
		}

		internal void EnsureStartup()
		{
			if (!this.startupDone)
			{
				this.startupDone = true;
				this.Startup();
			}
		}

		// Moves the tween to the given time (loops included), firing callbacks on the way forward.
		internal void Goto(double to)
		{
			if (!this.active)
			{
				return;
			}
			this.EnsureStartup();
			if (!this.playedOnce)
			{
				this.playedOnce = true;
				Tween.Fire(this.onStart);
				if (!this.active)
				{
					return;
				}
			}
			if (to < 0.0)
			{
				to = 0.0;
			}
			bool complete = false;
			if (!this.hasInfiniteLoops && to >= this.fullDuration)
			{
				to = this.fullDuration;
				complete = true;
			}

			int fromIndex;
			float fromPosition;
			this.Split(this.fullPosition, this.isComplete, out fromIndex, out fromPosition);
			int toIndex;
			float toPosition;
			this.Split(to, complete, out toIndex, out toPosition);

			if (to < this.fullPosition || this.isComplete)
			{
				// Going back (a yoyo sequence or a rewind): no step callbacks.
				this.fullPosition = to;
				this.isComplete = complete;
				this.RenderLoop(toIndex, fromIndex == toIndex ? fromPosition : toPosition, toPosition);
				return;
			}

			while (fromIndex < toIndex)
			{
				this.RenderLoop(fromIndex, fromPosition, this.duration);
				if (!this.active)
				{
					return;
				}
				fromIndex++;
				fromPosition = 0f;
				this.fullPosition = (double)fromIndex * this.duration;
				Tween.Fire(this.onStepComplete);
				if (!this.active)
				{
					return;
				}
				this.loopRendered = false;
				if (this.loopType != LoopType.Yoyo)
				{
					this.RewindLoop();
				}
			}
			this.fullPosition = to;
			this.RenderLoop(toIndex, fromPosition, toPosition);
			if (!this.active)
			{
				return;
			}
			if (complete)
			{
				this.isComplete = true;
				this.isPlaying = false;
			}
			Tween.Fire(this.onUpdate);
			if (!complete || !this.active)
			{
				return;
			}
			Tween.Fire(this.onStepComplete);
			if (!this.active)
			{
				return;
			}
			Tween.Fire(this.onComplete);
			if (this.autoKill && this.sequenceParent == null && this.active && this.isComplete)
			{
				this.Kill();
			}
		}

		private void RenderLoop(int loopIndex, float fromPosition, float toPosition)
		{
			bool fresh = !this.loopRendered;
			this.loopRendered = true;
			this.Render(this.Mirror(loopIndex, fromPosition), this.Mirror(loopIndex, toPosition), fresh);
		}

		// Advances a top-level tween by one frame's time.
		internal void Update(float deltaTime)
		{
			if (!this.delayComplete)
			{
				this.elapsedDelay += deltaTime;
				if (this.elapsedDelay < this.delay)
				{
					return;
				}
				this.delayComplete = true;
				this.Goto(this.fullPosition + (this.elapsedDelay - this.delay));
				return;
			}
			this.Goto(this.fullPosition + deltaTime);
		}

		// Back to the start without callbacks; values are shown again only if the tween ever started.
		internal void Rewind(bool includeDelay)
		{
			if (this.startupDone)
			{
				this.RewindLoop();
				this.fullPosition = 0f;
				this.isComplete = false;
				this.loopRendered = false;
				this.Render(0f, 0f, false);
			}
			this.fullPosition = 0f;
			this.isComplete = false;
			this.loopRendered = false;
			if (includeDelay)
			{
				this.elapsedDelay = 0f;
				this.delayComplete = this.delay <= 0f;
			}
		}

		internal void Kill()
		{
			if (!this.active)
			{
				return;
			}
			this.active = false;
			this.isPlaying = false;
			DG.Tweening.Core.TweenManager.Remove(this);
			this.OnKilled();
			Tween.Fire(this.onKill);
		}

		// Sequences kill their nested tweens too.
		internal virtual void OnKilled()
		{
		}

		internal static void Fire(TweenCallback callback)
		{
			if (callback != null)
			{
				callback();
			}
		}
	}
}
