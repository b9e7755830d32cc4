// Stand-in for the input library's controllers (keyboard, mouse, joysticks): element states set by the host; no device is read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public enum ControllerType
	{
		Keyboard,
		Mouse,
		Joystick
	}

	public abstract class Controller
	{
		private readonly Dictionary<int, PressState> buttons = new Dictionary<int, PressState>();
		private float lastTimeActive;
		private float lastTimeChanged;

		internal Controller(int id, string name, ControllerType type)
		{
			this.id = id;
			this.name = name;
			this.type = type;
		}

		public int id { get; }

		public string name { get; }

		public ControllerType type { get; }

		public bool GetButton(int index)
		{
			PressState state;
			return this.buttons.TryGetValue(index, out state) && state.isPressed;
		}

		public bool GetButtonDown(int index)
		{
			PressState state;
			return this.buttons.TryGetValue(index, out state) && state.Down();
		}

		public bool GetButtonUp(int index)
		{
			PressState state;
			return this.buttons.TryGetValue(index, out state) && state.Up();
		}

		public bool GetButtonDoublePressDown(int index)
		{
			PressState state;
			return this.buttons.TryGetValue(index, out state) && state.DoublePressDown(PressState.kDoublePressSpeed);
		}

		public bool GetAnyButtonDown()
		{
			foreach (PressState state in this.buttons.Values)
			{
				if (state.Down())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Now while any element is active, else the last time one was.
		/// </summary>
		public float GetLastTimeActive()
		{
			return this.IsAnyElementActive() ? UnityEngine.Time.unscaledTime : this.lastTimeActive;
		}

		public float GetLastTimeAnyElementChanged()
		{
			return this.lastTimeChanged;
		}

		/// <summary>
		/// Host hook: presses or releases the button at index.
		/// </summary>
		public void SetButton(int index, bool pressed)
		{
			PressState state;
			if (!this.buttons.TryGetValue(index, out state))
			{
				state = new PressState();
				this.buttons.Add(index, state);
			}
			if (state.Set(pressed))
			{
				this.MarkChanged();
			}
		}

		protected virtual bool IsAnyElementActive()
		{
			foreach (PressState state in this.buttons.Values)
			{
				if (state.isPressed)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Something the controller drives (a player's action) was active now.
		/// </summary>
		internal void MarkActive()
		{
			this.lastTimeActive = UnityEngine.Time.unscaledTime;
		}

		/// <summary>
		/// An element changed now; it was active at least until now.
		/// </summary>
		protected void MarkChanged()
		{
			this.lastTimeChanged = UnityEngine.Time.unscaledTime;
			this.lastTimeActive = this.lastTimeChanged;
		}

		public sealed class Axis
		{
			private float valueAtFrameStart;
			private int changedFrame = -1;

			internal Axis()
			{
			}

			internal float value { get; private set; }

			/// <summary>
			/// Change since the previous frame (0 on frames the value was not set).
			/// </summary>
			public float valueDelta
			{
				get { return this.changedFrame == UnityEngine.Time.frameCount ? this.value - this.valueAtFrameStart : 0f; }
			}

			internal bool Set(float newValue)
			{
				if (newValue == this.value)
				{
					return false;
				}
				int frame = UnityEngine.Time.frameCount;
				if (this.changedFrame != frame)
				{
					this.valueAtFrameStart = this.value;
					this.changedFrame = frame;
				}
				this.value = newValue;
				return true;
			}
		}
	}

	public sealed class Keyboard : Controller
	{
		internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
		{
		}
	}

	public sealed class Mouse : Controller
	{
		private Vector2 position;
		private Vector2 positionAtFrameStart;
		private int movedFrame = -1;

		internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
		{
		}

		public Vector2 screenPosition
		{
			get { return this.position; }
		}

		public Vector2 screenPositionPrev
		{
			get { return this.movedFrame == UnityEngine.Time.frameCount ? this.positionAtFrameStart : this.position; }
		}

		public Vector2 screenPositionDelta
		{
			get { return this.position - this.screenPositionPrev; }
		}

		/// <summary>
		/// Host hook: moves the pointer (screen pixels, y up).
		/// </summary>
		public void SetScreenPosition(Vector2 newPosition)
		{
			if (newPosition == this.position)
			{
				return;
			}
			int frame = UnityEngine.Time.frameCount;
			if (this.movedFrame != frame)
			{
				this.positionAtFrameStart = this.position;
				this.movedFrame = frame;
			}
			this.position = newPosition;
			this.MarkChanged();
		}
	}

	public sealed class Joystick : Controller
	{
		private const int kMotorCount = 2;

		private readonly List<Controller.Axis> axes = new List<Controller.Axis>();
		private readonly float[] motorLevels = new float[Joystick.kMotorCount];
		private readonly float[] motorEndTimes = new float[Joystick.kMotorCount];

		internal Joystick(int id, string name, Guid hardwareTypeGuid, int axisCount) : base(id, name, ControllerType.Joystick)
		{
			this.hardwareTypeGuid = hardwareTypeGuid;
			for (int i = 0; i < axisCount; i++)
			{
				this.axes.Add(new Controller.Axis());
			}
		}

		public Guid hardwareTypeGuid { get; }

		public IList<Controller.Axis> Axes
		{
			get { return this.axes.AsReadOnly(); }
		}

		public int axisCount
		{
			get { return this.axes.Count; }
		}

		/// <summary>
		/// Always true here, with a fixed two motors below. The library reports whether the device
		/// supports vibration and how many motors it has.
		/// </summary>
		public bool supportsVibration
		{
			get { return true; }
		}

		public int vibrationMotorCount
		{
			get { return Joystick.kMotorCount; }
		}

		public float GetAxis(int index)
		{
			return this.axes[index].value;
		}

		/// <summary>
		/// Host hook: sets the axis at index.
		/// </summary>
		public void SetAxis(int index, float value)
		{
			if (this.axes[index].Set(value))
			{
				this.MarkChanged();
			}
		}

		/// <summary>
		/// The motor's level, or 0 once its duration has run out.
		/// </summary>
		public float GetVibration(int motorIndex)
		{
			if (motorIndex < 0 || motorIndex >= Joystick.kMotorCount)
			{
				return 0f;
			}
			return UnityEngine.Time.unscaledTime < this.motorEndTimes[motorIndex] ? this.motorLevels[motorIndex] : 0f;
		}

		/// <summary>
		/// Level is clamped to 0..1; a duration of 0 or less lasts until stopped.
		/// </summary>
		public void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
		{
			if (stopOtherMotors)
			{
				this.StopVibration();
			}
			if (motorIndex < 0 || motorIndex >= Joystick.kMotorCount)
			{
				return;
			}
			this.motorLevels[motorIndex] = Mathf.Clamp01(motorLevel);
			this.motorEndTimes[motorIndex] = duration > 0f ? UnityEngine.Time.unscaledTime + duration : float.PositiveInfinity;
		}

		public void SetVibration(float leftMotorLevel, float rightMotorLevel, float leftMotorDuration, float rightMotorDuration)
		{
			this.SetVibration(0, leftMotorLevel, leftMotorDuration, false);
			this.SetVibration(1, rightMotorLevel, rightMotorDuration, false);
		}

		public void StopVibration()
		{
			for (int i = 0; i < Joystick.kMotorCount; i++)
			{
				this.motorLevels[i] = 0f;
				this.motorEndTimes[i] = 0f;
			}
		}

		protected override bool IsAnyElementActive()
		{
			if (base.IsAnyElementActive())
			{
				return true;
			}
			foreach (Controller.Axis axis in this.axes)
			{
				if (axis.value != 0f)
				{
					return true;
				}
			}
			return false;
		}
	}

	public sealed class ControllerStatusChangedEventArgs : EventArgs
	{
		public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
		{
			this.name = name;
			this.controllerId = controllerId;
			this.controllerType = controllerType;
		}

		public string name { get; }

		public int controllerId { get; }

		public ControllerType controllerType { get; }
	}

	/// <summary>
	/// Controller template interfaces (src/Rewired/IFlightPedalsTemplate.cs builds on them).
	/// </summary>
	public interface IControllerTemplate
	{
	}

	public interface IControllerTemplateAxis
	{
	}
}
