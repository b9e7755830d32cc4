// Stand-in for the input library's Player: action values set by the host (SetButton/SetAxis), read back with frame-exact down/up.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	/// <summary>
	/// Each action holds one value: SetButton(action, true) sets it to 1, SetAxis sets any value.
	/// The action's button is pressed while the value is above 0, its negative button while below 0.
	/// Short press: held 0.25 s up to the 1 s long press; double press: two presses within 0.3 s;
	/// repeating: the down frame, then after 0.5 s every 0.1 s while held.
	/// </summary>
	public sealed class Player
	{
		private readonly Dictionary<int, ActionState> actions = new Dictionary<int, ActionState>();
		private readonly ControllerHelper controllerHelper;

		internal Player(int id)
		{
			this.id = id;
			this.controllerHelper = new ControllerHelper();
		}

		public int id { get; }

		public ControllerHelper controllers
		{
			get { return this.controllerHelper; }
		}

		#region Host hooks

		/// <summary>
		/// Host hook: presses (value 1) or releases (value 0) the action. The player's controllers
		/// count as active.
		/// </summary>
		public void SetButton(int actionId, bool pressed)
		{
			this.SetAxis(actionId, pressed ? 1f : 0f);
		}

		/// <summary>
		/// Host hook: sets the action's value (-1..1 for axes).
		/// </summary>
		public void SetAxis(int actionId, float value)
		{
			ActionState state;
			if (!this.actions.TryGetValue(actionId, out state))
			{
				state = new ActionState();
				this.actions.Add(actionId, state);
			}
			if (state.Set(value))
			{
				this.controllerHelper.MarkActive();
			}
		}

		#endregion

		#region Any button

		public bool GetAnyButton()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.positive.isPressed)
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyButtonDown()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.positive.Down())
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyButtonPrev()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.positive.Prev())
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyButtonUp()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.positive.Up())
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyNegativeButton()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.negative.isPressed)
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyNegativeButtonDown()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.negative.Down())
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyNegativeButtonPrev()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.negative.Prev())
				{
					return true;
				}
			}
			return false;
		}

		public bool GetAnyNegativeButtonUp()
		{
			foreach (ActionState state in this.actions.Values)
			{
				if (state.negative.Up())
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Axes

		public float GetAxis(int actionId)
		{
			ActionState state = this.Find(actionId);
			// The host's value is returned as is. The library applies the action's input behavior,
			// such as sensitivity and, for digital sources, gravity, so its value can ramp over
			// frames.
			return state != null ? state.value : 0f;
		}

		public float GetAxisPrev(int actionId)
		{
			ActionState state = this.Find(actionId);
			return state != null ? state.Prev() : 0f;
		}

		/// <summary>
		/// No smoothing is applied, so the raw value is the value.
		/// </summary>
		public float GetAxisRaw(int actionId)
		{
			return this.GetAxis(actionId);
		}

		public float GetAxisRawPrev(int actionId)
		{
			return this.GetAxisPrev(actionId);
		}

		public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId)
		{
			return new Vector2(this.GetAxis(xAxisActionId), this.GetAxis(yAxisActionId));
		}

		public Vector2 GetAxis2DPrev(int xAxisActionId, int yAxisActionId)
		{
			return new Vector2(this.GetAxisPrev(xAxisActionId), this.GetAxisPrev(yAxisActionId));
		}

		public Vector2 GetAxis2DRaw(int xAxisActionId, int yAxisActionId)
		{
			return this.GetAxis2D(xAxisActionId, yAxisActionId);
		}

		public Vector2 GetAxis2DRawPrev(int xAxisActionId, int yAxisActionId)
		{
			return this.GetAxis2DPrev(xAxisActionId, yAxisActionId);
		}

		public float GetAxisTimeActive(int actionId)
		{
			ActionState state = this.Find(actionId);
			return state != null ? state.TimeActive() : 0f;
		}

		public float GetAxisTimeInactive(int actionId)
		{
			ActionState state = this.Find(actionId);
			return state != null ? state.TimeInactive() : UnityEngine.Time.unscaledTime;
		}

		public float GetAxisRawTimeActive(int actionId)
		{
			return this.GetAxisTimeActive(actionId);
		}

		public float GetAxisRawTimeInactive(int actionId)
		{
			return this.GetAxisTimeInactive(actionId);
		}

		#endregion

		#region Buttons

		public bool GetButton(int actionId)
		{
			return this.Positive(actionId).isPressed;
		}

		public bool GetButtonDown(int actionId)
		{
			return this.Positive(actionId).Down();
		}

		public bool GetButtonUp(int actionId)
		{
			return this.Positive(actionId).Up();
		}

		public bool GetButtonPrev(int actionId)
		{
			return this.Positive(actionId).Prev();
		}

		public bool GetButtonDoublePressDown(int actionId)
		{
			return this.Positive(actionId).DoublePressDown(PressState.kDoublePressSpeed);
		}

		public bool GetButtonDoublePressDown(int actionId, float speed)
		{
			return this.Positive(actionId).DoublePressDown(speed);
		}

		public bool GetButtonDoublePressHold(int actionId)
		{
			return this.Positive(actionId).DoublePressHold(PressState.kDoublePressSpeed);
		}

		public bool GetButtonDoublePressHold(int actionId, float speed)
		{
			return this.Positive(actionId).DoublePressHold(speed);
		}

		public bool GetButtonShortPress(int actionId)
		{
			// The press times are fixed constants here. The library reads them from each action's
			// input behavior, so they can differ from action to action.
			return this.Positive(actionId).TimedPress(PressState.kShortPressTime, PressState.kLongPressTime - PressState.kShortPressTime);
		}

		public bool GetButtonShortPressDown(int actionId)
		{
			return this.Positive(actionId).TimedPressDown(PressState.kShortPressTime);
		}

		public bool GetButtonShortPressUp(int actionId)
		{
			return this.Positive(actionId).TimedPressUp(PressState.kShortPressTime, PressState.kLongPressTime - PressState.kShortPressTime);
		}

		public bool GetButtonLongPress(int actionId)
		{
			return this.Positive(actionId).TimedPress(PressState.kLongPressTime, 0f);
		}

		public bool GetButtonLongPressDown(int actionId)
		{
			return this.Positive(actionId).TimedPressDown(PressState.kLongPressTime);
		}

		public bool GetButtonLongPressUp(int actionId)
		{
			return this.Positive(actionId).TimedPressUp(PressState.kLongPressTime, 0f);
		}

		public bool GetButtonTimedPress(int actionId, float time)
		{
			return this.Positive(actionId).TimedPress(time, 0f);
		}

		public bool GetButtonTimedPress(int actionId, float time, float expireIn)
		{
			return this.Positive(actionId).TimedPress(time, expireIn);
		}

		public bool GetButtonTimedPressDown(int actionId, float time)
		{
			return this.Positive(actionId).TimedPressDown(time);
		}

		public bool GetButtonTimedPressUp(int actionId, float time)
		{
			return this.Positive(actionId).TimedPressUp(time, 0f);
		}

		public bool GetButtonTimedPressUp(int actionId, float time, float expireIn)
		{
			return this.Positive(actionId).TimedPressUp(time, expireIn);
		}

		public float GetButtonTimePressed(int actionId)
		{
			return this.Positive(actionId).TimePressed();
		}

		public float GetButtonTimeUnpressed(int actionId)
		{
			return this.Positive(actionId).TimeUnpressed();
		}

		public bool GetButtonRepeating(int actionId)
		{
			return this.Positive(actionId).Repeating();
		}

		#endregion

		#region Negative buttons

		public bool GetNegativeButton(int actionId)
		{
			return this.Negative(actionId).isPressed;
		}

		public bool GetNegativeButtonDown(int actionId)
		{
			return this.Negative(actionId).Down();
		}

		public bool GetNegativeButtonUp(int actionId)
		{
			return this.Negative(actionId).Up();
		}

		public bool GetNegativeButtonPrev(int actionId)
		{
			return this.Negative(actionId).Prev();
		}

		public bool GetNegativeButtonDoublePressDown(int actionId)
		{
			return this.Negative(actionId).DoublePressDown(PressState.kDoublePressSpeed);
		}

		public bool GetNegativeButtonDoublePressDown(int actionId, float speed)
		{
			return this.Negative(actionId).DoublePressDown(speed);
		}

		public bool GetNegativeButtonDoublePressHold(int actionId)
		{
			return this.Negative(actionId).DoublePressHold(PressState.kDoublePressSpeed);
		}

		public bool GetNegativeButtonDoublePressHold(int actionId, float speed)
		{
			return this.Negative(actionId).DoublePressHold(speed);
		}

		public bool GetNegativeButtonShortPress(int actionId)
		{
			return this.Negative(actionId).TimedPress(PressState.kShortPressTime, PressState.kLongPressTime - PressState.kShortPressTime);
		}

		public bool GetNegativeButtonShortPressDown(int actionId)
		{
			return this.Negative(actionId).TimedPressDown(PressState.kShortPressTime);
		}

		public bool GetNegativeButtonShortPressUp(int actionId)
		{
			return this.Negative(actionId).TimedPressUp(PressState.kShortPressTime, PressState.kLongPressTime - PressState.kShortPressTime);
		}

		public bool GetNegativeButtonLongPress(int actionId)
		{
			return this.Negative(actionId).TimedPress(PressState.kLongPressTime, 0f);
		}

		public bool GetNegativeButtonLongPressDown(int actionId)
		{
			return this.Negative(actionId).TimedPressDown(PressState.kLongPressTime);
		}

		public bool GetNegativeButtonLongPressUp(int actionId)
		{
			return this.Negative(actionId).TimedPressUp(PressState.kLongPressTime, 0f);
		}

		public bool GetNegativeButtonTimedPress(int actionId, float time)
		{
			return this.Negative(actionId).TimedPress(time, 0f);
		}

		public bool GetNegativeButtonTimedPress(int actionId, float time, float expireIn)
		{
			return this.Negative(actionId).TimedPress(time, expireIn);
		}

		public bool GetNegativeButtonTimedPressDown(int actionId, float time)
		{
			return this.Negative(actionId).TimedPressDown(time);
		}

		public bool GetNegativeButtonTimedPressUp(int actionId, float time)
		{
			return this.Negative(actionId).TimedPressUp(time, 0f);
		}

		public bool GetNegativeButtonTimedPressUp(int actionId, float time, float expireIn)
		{
			return this.Negative(actionId).TimedPressUp(time, expireIn);
		}

		public float GetNegativeButtonTimePressed(int actionId)
		{
			return this.Negative(actionId).TimePressed();
		}

		public float GetNegativeButtonTimeUnpressed(int actionId)
		{
			return this.Negative(actionId).TimeUnpressed();
		}

		public bool GetNegativeButtonRepeating(int actionId)
		{
			return this.Negative(actionId).Repeating();
		}

		#endregion

		private ActionState Find(int actionId)
		{
			ActionState state;
			this.actions.TryGetValue(actionId, out state);
			return state;
		}

		private PressState Positive(int actionId)
		{
			ActionState state = this.Find(actionId);
			return state != null ? state.positive : ActionState.idle;
		}

		private PressState Negative(int actionId)
		{
			ActionState state = this.Find(actionId);
			return state != null ? state.negative : ActionState.idle;
		}

		/// <summary>
		/// One action's value, the frame it changed, and its positive and negative buttons.
		/// </summary>
		private sealed class ActionState
		{
			/// <summary>
			/// Stands for every action never set: never pressed, never changed.
			/// </summary>
			public static readonly PressState idle = new PressState();

			public readonly PressState positive = new PressState();
			public readonly PressState negative = new PressState();

			private float valueAtFrameStart;
			private int changedFrame = -1;
			private float activeSince;
			private float inactiveSince;

			public float value { get; private set; }

			public bool Set(float newValue)
			{
				if (newValue == this.value)
				{
					return false;
				}
				int frame = UnityEngine.Time.frameCount;
				float now = UnityEngine.Time.unscaledTime;
				if (this.changedFrame != frame)
				{
					this.valueAtFrameStart = this.value;
					this.changedFrame = frame;
				}
				if ((this.value != 0f) != (newValue != 0f))
				{
					if (newValue != 0f)
					{
						this.activeSince = now;
					}
					else
					{
						this.inactiveSince = now;
					}
				}
				this.value = newValue;
				this.positive.Set(newValue > 0f);
				this.negative.Set(newValue < 0f);
				return true;
			}

			public float Prev()
			{
				return this.changedFrame == UnityEngine.Time.frameCount ? this.valueAtFrameStart : this.value;
			}

			public float TimeActive()
			{
				return this.value != 0f ? UnityEngine.Time.unscaledTime - this.activeSince : 0f;
			}

			public float TimeInactive()
			{
				return this.value == 0f ? UnityEngine.Time.unscaledTime - this.inactiveSince : 0f;
			}
		}

		/// <summary>
		/// The controllers assigned to this player.
		/// </summary>
		public sealed class ControllerHelper
		{
			private readonly List<Joystick> joysticks = new List<Joystick>();

			internal ControllerHelper()
			{
			}

			public bool hasKeyboard { get; set; }

			public bool hasMouse { get; set; }

			public IList<Joystick> Joysticks
			{
				get { return this.joysticks.AsReadOnly(); }
			}

			/// <summary>
			/// The mouse, whether assigned to this player or not.
			/// </summary>
			public Mouse Mouse
			{
				get { return ReInput.controllers.Mouse; }
			}

			public bool ContainsController(Controller controller)
			{
				if (controller == null)
				{
					return false;
				}
				switch (controller.type)
				{
					case ControllerType.Keyboard:
						return this.hasKeyboard;
					case ControllerType.Mouse:
						return this.hasMouse;
					default:
						return this.joysticks.Contains(controller as Joystick);
				}
			}

			/// <summary>
			/// Removes every controller, keyboard and mouse included.
			/// </summary>
			public void ClearAllControllers()
			{
				this.joysticks.Clear();
				this.hasKeyboard = false;
				this.hasMouse = false;
			}

			public void AddController(Joystick joystick, bool removeFromOtherPlayers)
			{
				if (joystick == null)
				{
					return;
				}
				if (removeFromOtherPlayers)
				{
					foreach (Player player in ReInput.players.AllPlayers)
					{
						player.controllers.RemoveJoystick(joystick);
					}
				}
				if (!this.joysticks.Contains(joystick))
				{
					this.joysticks.Add(joystick);
				}
			}

			internal void RemoveJoystick(Joystick joystick)
			{
				this.joysticks.Remove(joystick);
			}

			/// <summary>
			/// A player's action changed: its controllers record activity now.
			/// </summary>
			internal void MarkActive()
			{
				if (this.hasKeyboard)
				{
					ReInput.controllers.Keyboard.MarkActive();
				}
				if (this.hasMouse)
				{
					ReInput.controllers.Mouse.MarkActive();
				}
				foreach (Joystick joystick in this.joysticks)
				{
					joystick.MarkActive();
				}
			}
		}
	}
}
