// Stand-in for the input library's per-element press bookkeeping: when a button went down and up, by frame and by unscaled time.
namespace Rewired
{
	/// <summary>
	/// One pressable element (an action's positive or negative side, or a controller button).
	/// "Down" and "Up" hold only on the frame the state changed (UnityEngine.Time.frameCount);
	/// durations use UnityEngine.Time.unscaledTime.
	/// </summary>
	internal sealed class PressState
	{
		// Timings of this stand-in (the library takes them from its configuration).
		public const float kDoublePressSpeed = 0.3f;
		public const float kShortPressTime = 0.25f;
		public const float kLongPressTime = 1f;
		public const float kRepeatDelay = 0.5f;
		public const float kRepeatInterval = 0.1f;

		private bool pressed;
		private bool pressedAtFrameStart;
		private int changedFrame = -1;
		private float pressTime = float.NegativeInfinity;
		private float previousPressTime = float.NegativeInfinity;
		private float releaseTime;

		public bool isPressed
		{
			get { return this.pressed; }
		}

		/// <summary>
		/// Returns true when the state changed.
		/// </summary>
		public bool Set(bool value)
		{
			if (value == this.pressed)
			{
				return false;
			}

			int frame = UnityEngine.Time.frameCount;
			float now = UnityEngine.Time.unscaledTime;
			if (this.changedFrame != frame)
			{
				this.pressedAtFrameStart = this.pressed;
				this.changedFrame = frame;
			}

			this.pressed = value;
			if (value)
			{
				this.previousPressTime = this.pressTime;
				this.pressTime = now;
			}
			else
			{
				this.releaseTime = now;
			}
			return true;
		}

		public bool Prev()
		{
			return this.changedFrame == UnityEngine.Time.frameCount ? this.pressedAtFrameStart : this.pressed;
		}

		public bool Down()
		{
			return this.pressed && !this.Prev();
		}

		public bool Up()
		{
			return !this.pressed && this.Prev();
		}

		public float TimePressed()
		{
			return this.pressed ? UnityEngine.Time.unscaledTime - this.pressTime : 0f;
		}

		public float TimeUnpressed()
		{
			return this.pressed ? 0f : UnityEngine.Time.unscaledTime - this.releaseTime;
		}

		public bool DoublePressDown(float speed)
		{
			return this.Down() && this.pressTime - this.previousPressTime <= speed;
		}

		public bool DoublePressHold(float speed)
		{
			return this.pressed && this.pressTime - this.previousPressTime <= speed;
		}

		/// <summary>
		/// Held for at least time; with expireIn > 0, only until time + expireIn.
		/// </summary>
		public bool TimedPress(float time, float expireIn)
		{
			if (!this.pressed)
			{
				return false;
			}
			float held = UnityEngine.Time.unscaledTime - this.pressTime;
			return held >= time && (expireIn <= 0f || held <= time + expireIn);
		}

		/// <summary>
		/// True once: on the first evaluated frame at which the hold has reached time.
		/// </summary>
		public bool TimedPressDown(float time)
		{
			if (!this.pressed || UnityEngine.Time.unscaledTime - this.pressTime < time)
			{
				return false;
			}
			return !(this.Prev() && this.HeldAtPreviousFrame() >= time);
		}

		/// <summary>
		/// True on the release frame of a press that lasted at least time (and, with expireIn > 0,
		/// at most time + expireIn).
		/// </summary>
		public bool TimedPressUp(float time, float expireIn)
		{
			if (!this.Up())
			{
				return false;
			}
			float held = this.releaseTime - this.pressTime;
			return held >= time && (expireIn <= 0f || held <= time + expireIn);
		}

		/// <summary>
		/// True on the down frame, then after kRepeatDelay once every kRepeatInterval while held.
		/// </summary>
		public bool Repeating()
		{
			if (this.Down())
			{
				return true;
			}
			if (!this.pressed || !this.Prev())
			{
				return false;
			}
			float held = UnityEngine.Time.unscaledTime - this.pressTime;
			return PressState.RepeatCount(held) > PressState.RepeatCount(this.HeldAtPreviousFrame());
		}

		private float HeldAtPreviousFrame()
		{
			return ReInput.time.previousFrameTime - this.pressTime;
		}

		private static int RepeatCount(float held)
		{
			if (held < PressState.kRepeatDelay)
			{
				return 0;
			}
			return (int)((held - PressState.kRepeatDelay) / PressState.kRepeatInterval) + 1;
		}
	}
}
