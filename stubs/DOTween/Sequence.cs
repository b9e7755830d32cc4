// Stand-in for the library's Sequence: nested tweens and callbacks placed on one timeline.
using System.Collections.Generic;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float start;
			public float end;
			public Tween tween;
			public TweenCallback callback;
		}

		private readonly List<Item> items = new List<Item>();

		internal Sequence()
		{
			this.easeType = Ease.Linear;
		}

		// A nested tween whose target was destroyed (the library's safe mode kills the sequence then).
		internal bool HasDestroyedTarget()
		{
			return this.items.Exists(item => item.tween != null && ((item.tween.target is UnityEngine.Object target && target == null)
				|| (item.tween is Sequence nested && nested.HasDestroyedTarget())));
		}

		internal void AddTween(float atPosition, Tween tween)
		{
			DG.Tweening.Core.TweenManager.Remove(tween);
			tween.sequenceParent = this;
			if (tween.loops < 0)
			{
				tween.loops = 1;
			}
			// The nested tween's own delay becomes part of its place on the timeline.
			float start = atPosition + tween.delay;
			tween.delay = 0f;
			tween.delayComplete = true;
			tween.isPlaying = true;
			Item item = new Item();
			item.start = start;
			item.end = start + tween.fullDuration;
			item.tween = tween;
			this.items.Add(item);
			if (item.end > this.duration)
			{
				this.duration = item.end;
			}
		}

		internal void AddCallback(float atPosition, TweenCallback callback)
		{
			Item item = new Item();
			item.start = atPosition;
			item.end = atPosition;
			item.callback = callback;
			this.items.Add(item);
			if (atPosition > this.duration)
			{
				this.duration = atPosition;
			}
		}

		/// <summary>
		/// The body is empty, so items render in the order they were added; the library's sequence
		/// sorts its nested items by start position when it starts up.
		/// </summary>
		internal override void Startup()
		{
		}

		private float Eased(float position)
		{
			if (this.easeType == Ease.Linear || this.duration <= 0f)
			{
				return position;
			}
			return this.duration * EaseManager.Evaluate(this.easeType, this.customEase, position, this.duration, this.easeOvershootOrAmplitude, this.easePeriod);
		}

		internal override void Render(float fromPosition, float toPosition, bool fresh)
		{
			bool forward = toPosition >= fromPosition;
			float to = this.Eased(toPosition);
			float from;
			if (fresh)
			{
				from = forward ? float.NegativeInfinity : this.duration;
			}
			else
			{
				from = this.Eased(fromPosition);
			}
			if (forward)
			{
				for (int i = 0; i < this.items.Count && this.active; i++)
				{
					Item item = this.items[i];
					if (item.tween == null)
					{
						if (from < item.start && item.start <= to)
						{
							Tween.Fire(item.callback);
						}
					}
					else if (to >= item.start && from < item.end)
					{
						item.tween.Goto(to - item.start);
					}
				}
			}
			else
			{
				for (int i = this.items.Count - 1; i >= 0 && this.active; i--)
				{
					Item item = this.items[i];
					if (item.tween == null)
					{
						if (to <= item.start && item.start < from)
						{
							Tween.Fire(item.callback);
						}
					}
					else if (from > item.start && to < item.end)
					{
						item.tween.Goto(to - item.start);
					}
				}
			}
		}

		internal override void RewindLoop()
		{
			for (int i = this.items.Count - 1; i >= 0; i--)
			{
				Tween tween = this.items[i].tween;
				if (tween != null && tween.startupDone)
				{
					tween.Rewind(false);
				}
			}
		}

		internal override void OnKilled()
		{
			for (int i = 0; i < this.items.Count; i++)
			{
				Tween tween = this.items[i].tween;
				if (tween != null)
				{
					tween.Kill();
				}
			}
		}
	}
}
