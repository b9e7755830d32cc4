// Stand-in for the input library's static entry point: players, controllers, time and connection events; no devices are polled.
using System;
using System.Collections.Generic;

namespace Rewired
{
	/// <summary>
	/// Host hooks of this stand-in (no real device is ever read):
	///   Player.SetButton(int actionId, bool pressed) and Player.SetAxis(int actionId, float value)
	///     set an action's state for that player;
	///   ReInput.controllers.AddJoystick(string name, Guid hardwareTypeGuid, int axisCount) connects a
	///     joystick (raising ControllerConnectedEvent) and ReInput.controllers.RemoveJoystick(Joystick)
	///     disconnects it (raising ControllerPreDisconnectEvent);
	///   Controller.SetButton(int index, bool pressed), Joystick.SetAxis(int index, float value) and
	///     Mouse.SetScreenPosition(Vector2 position) set a controller's elements.
	/// Only a keyboard and a mouse exist until the host adds a joystick.
	/// </summary>
	public static class ReInput
	{
		private static readonly PlayerHelper playerHelper = new PlayerHelper();
		private static readonly ControllerHelper controllerHelper = new ControllerHelper();
		private static readonly TimeHelper timeHelper = new TimeHelper();
		private static readonly TouchHelper touchHelper = new TouchHelper();

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

		public static PlayerHelper players
		{
			get { return ReInput.playerHelper; }
		}

		public static ControllerHelper controllers
		{
			get { return ReInput.controllerHelper; }
		}

		public static TimeHelper time
		{
			get { return ReInput.timeHelper; }
		}

		public static TouchHelper touch
		{
			get { return ReInput.touchHelper; }
		}

		public sealed class PlayerHelper
		{
			private const int kSystemPlayerId = 9999999;

			private readonly Dictionary<int, Player> players = new Dictionary<int, Player>();

			internal PlayerHelper()
			{
			}

			public Player SystemPlayer
			{
				get { return this.GetPlayer(PlayerHelper.kSystemPlayerId); }
			}

			/// <summary>
			/// Players are made on first request, one per id.
			/// </summary>
			public Player GetPlayer(int playerId)
			{
				Player player;
				if (!this.players.TryGetValue(playerId, out player))
				{
					player = new Player(playerId);
					this.players.Add(playerId, player);
				}
				return player;
			}

			internal IEnumerable<Player> AllPlayers
			{
				get { return this.players.Values; }
			}
		}

		public sealed class ControllerHelper
		{
			private readonly Keyboard keyboard = new Keyboard();
			private readonly Mouse mouse = new Mouse();
			private readonly List<Controller> controllers = new List<Controller>();
			private readonly List<Joystick> joysticks = new List<Joystick>();
			private int nextJoystickId;

			internal ControllerHelper()
			{
				this.controllers.Add(this.keyboard);
				this.controllers.Add(this.mouse);
			}

			public IList<Controller> Controllers
			{
				get { return this.controllers.AsReadOnly(); }
			}

			public IList<Joystick> Joysticks
			{
				get { return this.joysticks.AsReadOnly(); }
			}

			public Keyboard Keyboard
			{
				get { return this.keyboard; }
			}

			public Mouse Mouse
			{
				get { return this.mouse; }
			}

			public Joystick GetJoystick(int joystickId)
			{
				return this.joysticks.Find(j => j.id == joystickId);
			}

			/// <summary>
			/// True when any player, the system player included, has the controller.
			/// </summary>
			public bool IsControllerAssigned(ControllerType controllerType, Controller controller)
			{
				if (controller == null || controller.type != controllerType)
				{
					return false;
				}
				foreach (Player player in ReInput.players.AllPlayers)
				{
					if (player.controllers.ContainsController(controller))
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Host hook: connects a joystick and raises ControllerConnectedEvent. It is assigned to no
			/// player.
			/// </summary>
			public Joystick AddJoystick(string name, Guid hardwareTypeGuid, int axisCount)
			{
				Joystick joystick = new Joystick(this.nextJoystickId++, name, hardwareTypeGuid, axisCount);
				this.joysticks.Add(joystick);
				this.controllers.Add(joystick);
				ReInput.ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
				return joystick;
			}

			/// <summary>
			/// Host hook: raises ControllerPreDisconnectEvent while the joystick can still be looked up,
			/// then takes it from every player and from the lists.
			/// </summary>
			public void RemoveJoystick(Joystick joystick)
			{
				if (!this.joysticks.Contains(joystick))
				{
					return;
				}
				ReInput.ControllerPreDisconnectEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, ControllerType.Joystick));
				foreach (Player player in ReInput.players.AllPlayers)
				{
					player.controllers.RemoveJoystick(joystick);
				}
				this.joysticks.Remove(joystick);
				this.controllers.Remove(joystick);
			}
		}

		public sealed class TimeHelper
		{
			private int syncedFrame = -1;
			private float syncedFrameTime;
			private float previousFrameTimeValue = float.NegativeInfinity;

			internal TimeHelper()
			{
			}

			public float unscaledTime
			{
				get { return UnityEngine.Time.unscaledTime; }
			}

			public int currentFrame
			{
				get { return UnityEngine.Time.frameCount; }
			}

			/// <summary>
			/// Unscaled time of the last earlier frame at which input was evaluated (negative
			/// infinity before that).
			/// </summary>
			internal float previousFrameTime
			{
				get
				{
					int frame = UnityEngine.Time.frameCount;
					if (frame != this.syncedFrame)
					{
						if (this.syncedFrame >= 0)
						{
							this.previousFrameTimeValue = this.syncedFrameTime;
						}
						this.syncedFrame = frame;
						this.syncedFrameTime = UnityEngine.Time.unscaledTime;
					}
					return this.previousFrameTimeValue;
				}
			}
		}

		public sealed class TouchHelper
		{
			internal TouchHelper()
			{
			}

			public bool simulateMouseWithTouches { get; set; }
		}
	}
}
