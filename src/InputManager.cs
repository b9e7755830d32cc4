/*
 * Owns the two input players, Primary and Secondary, and exposes them by slot, by name through two
 * struct wrappers, and through primary and secondary shortcuts. InitInternal runs the setup once.
 * It initialises the internal helper, caches Rewired's controller helper and builds the players.
 * It then clears the system player's controllers, subscribes to controller and settings events,
 * and reads the vibration force. Controller queries scan Rewired's controllers directly. Vibration
 * goes either to every joystick, scaled by the settings force, or through each playing player.
 * Joystick connect and pre-disconnect are re-raised as static gamepad events, and
 * OnDestroyInternal removes the subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using DALRITRO.Utilities;
using UnityEngine;
using InternalInputPlayer = InputInternal.InternalInputPlayer;
using InternalInputHelper = InputInternal.InternalInputHelper;

public sealed class InputManager : UnityAutoSingleton<InputManager,
	UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>
{
	#region Events
	/// <summary>
	/// Raised with the joystick when Rewired reports a controller connecting; keyboard, mouse and
	/// other non-joystick controllers are filtered out before this fires.
	/// </summary>
	public static event Action<Joystick> gamepadConnected;
	/// <summary>
	/// Raised from Rewired's pre-disconnect event rather than the disconnect event, with the
	/// joystick fetched by its id.
	/// </summary>
	public static event Action<Joystick> gamepadDisconnected;
	#endregion

	public class ResourceAspect : UnityAutoSingleton.IResourceAspect
	{
		#region Properties
		public string path { get { return "Prefabs/Managers/InputManager"; } }
		#endregion
	}

	#region Fields
	#region Private
	/// <summary>
	/// Players are created in this order, and each is stored at the index equal to its name's
	/// integer value; the array length also sizes _players.
	/// </summary>
	private static readonly InputPlayer.Name[] kPlayerNames =
	{
		InputPlayer.Name.Primary,
		InputPlayer.Name.Secondary
	};

	/// <summary>
	/// Cached ReInput.controllers, set in CaptureComponents; lastActiveTime, hasMouse and
	/// hasKeyboard read it, so they need InitInternal to have run first.
	/// </summary>
	private ReInput.ControllerHelper _controllers;

	/// <summary>
	/// Indexed by (int)InputPlayer.Name; slots stay null until InitPlayers fills them.
	/// </summary>
	private InternalInputPlayer[] _players = new InternalInputPlayer[kPlayerNames.Length];
	#endregion

	#region Group Wrappers
	/// <summary>
	/// Struct views over _players created in InitPlayers; each holds only a reference to this
	/// manager.
	/// </summary>
	private PlayerHelper _playerHelper;
	private InternalPlayerHelper _internalPlayerHelper;
	#endregion

	#region Settings Fields
	/// <summary>
	/// Multiplier taken from SettingsData on init and on each settings change; zero or below makes
	/// VibrateAll do nothing unless ignoreSettings is set.
	/// </summary>
	private float _vibrationForce;
	#endregion
	#endregion

	#region Properties
	// internal prop for other managers
	public float vibrationForce { get { return _vibrationForce; } }

	/// <summary>
	/// Latest last-active time over all controllers, starting from 0, so with no controllers the
	/// result is 0; e.g. times 3.2 and 7.5 give 7.5.
	/// </summary>
	public float lastActiveTime
	{
		get
		{
			float result = 0;

			foreach (Controller controller in _controllers.Controllers)
			{
				result = Math.Max(controller.GetLastTimeActive(), result);
			}

			return result;
		}
	}

	#region Group Wrappers
	public float unscaledTime { get { return ReInput.time.unscaledTime; } }
	public PlayerHelper players { get { return _playerHelper; } }

	// using internal classes are not acceptable for client code
	public InternalPlayerHelper internalPlayers { get { return _internalPlayerHelper; } }

	// most popular access
	public InputPlayer primaryPlayer { get { return primaryPlayerInternal.inputPlayer; } }
	public InputPlayer secondaryPlayer { get { return secondaryPlayerInternal.inputPlayer; } }

	/// <summary>
	/// The fixed indices 0 and 1 match the slots only because InitPlayer stores each player at
	/// (int)name, with Primary and Secondary first in kPlayerNames.
	/// </summary>
	public InternalInputPlayer primaryPlayerInternal { get { return _players[0]; } }
	public InternalInputPlayer secondaryPlayerInternal { get { return _players[1]; } }
	#endregion
	#endregion

	#region Methods
	#region Overrides
	/// <summary>
	/// InternalInputHelper.Init runs first, and _controllers is cached before anything reads it.
	/// ApplySettings is called once explicitly because the subscription only catches later changes.
	/// </summary>
	protected override void InitInternal()
	{
		InternalInputHelper.Init();

		CaptureComponents();
		InitPlayers();
		InitDefaultState();
		Subscribe();

		ApplySettings();

		DebugJoysticks();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
	}
	#endregion

	#region Utilities
	#region Buttons
	/// <summary>
	/// Returns the first controller in Rewired's list with a button pressed this frame, or null;
	/// axes are ignored.
	/// </summary>
	public Controller GetAnyPhysicalButtonDown()
	{
		foreach (Controller controller in ReInput.controllers.Controllers)
		{
			if (controller.GetAnyButtonDown()) return controller;
		}

		return null;
	}

	/// <summary>
	/// Same scan, but a joystick also counts when any axis valueDelta reaches 0.2 in magnitude;
	/// e.g. -0.25 matches and 0.15 does not. Keyboard and mouse count only by buttons.
	/// </summary>
	public Controller GetAnyPhysicalButtonDownOrAxisMove()
	{
		foreach (Controller controller in ReInput.controllers.Controllers)
		{
			if (controller.GetAnyButtonDown()) return controller;

			if (ControllerType.Joystick == controller.type)
			{
				Joystick joystick = (Joystick)controller;
				IList<Controller.Axis> axes = joystick.Axes;
				for (int j = 0, count = joystick.axisCount; j < count; j++)
				{
					float axisValueDelta = axes[j].valueDelta;
					if (axisValueDelta >= 0.2f || axisValueDelta <= -0.2f)
					{
						return controller;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Polls once per frame and does not finish until some controller responds. If
	/// reassignControllers is set, the primary player takes that controller's input type and the
	/// secondary falls back to its highest-priority type.
	/// </summary>
	public IEnumerator WaitForAnyController(bool reassignControllers)
	{
		Controller primaryController = null;
		while (null == primaryController)
		{
			primaryController = GetAnyPhysicalButtonDownOrAxisMove();
			yield return null;
		}

		if (reassignControllers)
		{
			primaryPlayerInternal.SetInputTypeWithController(primaryController);
			secondaryPlayerInternal.SetInputTypeWithHighestPriority(null);
		}
	}
	#endregion
	#region Vibration
	/// <summary>
	/// Example: level 0.8 with force 0.5 sends 0.4; with ignoreSettings the raw 0.8 is sent even
	/// when force is 0. Every joystick is targeted, whether or not it is assigned to a player.
	/// </summary>
	public void VibrateAll(float level, float duration, bool ignoreSettings = false)
	{
		if (_vibrationForce <= 0f && !ignoreSettings) return;
		
		IList<Joystick> joysticks = ReInput.controllers.Joysticks;

		float levelBuf = level;
		if (!ignoreSettings)
		{
			levelBuf *= _vibrationForce;
		}

		InternalInputHelper.VibrateJoysticks(levelBuf, duration, joysticks, true);
	}

	/// <summary>
	/// Two-motor variant; both levels are scaled by the same force.
	/// </summary>
	public void VibrateAll(float leftLevel, float leftDuration, float rightLevel, float rightDuration, bool ignoreSettings = false)
	{
		if (_vibrationForce <= 0f && !ignoreSettings) return;

		IList<Joystick> joysticks = ReInput.controllers.Joysticks;

		float leftLevelBuf = leftLevel;
		float rightLevelBuf = rightLevel;
		if (!ignoreSettings)
		{
			leftLevelBuf *= _vibrationForce;
			rightLevelBuf *= _vibrationForce;
		}

		InternalInputHelper.VibrateJoysticks(leftLevelBuf, leftDuration, rightLevelBuf, rightDuration, joysticks, true);
	}

	public void StopVibratingAll()
	{
		IList<Joystick> joysticks = ReInput.controllers.Joysticks;
		InternalInputHelper.StopVibratingJoysticks(joysticks);
	}

	/// <summary>
	/// Vibrates through each player's own Vibrate and skips players that are not playing. This
	/// method applies no settings force, and suppress is passed through unchanged.
	/// </summary>
	public void VibrateAllAssigned(float level, float duration, bool suppress = true)
	{
		for (int j = 0, count = _players.Length; j < count; j++)
		{
			InternalInputPlayer inputPlayerInternal = _players[j];
			if (inputPlayerInternal.isPlaying)
			{
				inputPlayerInternal.inputPlayer.Vibrate(level, duration, suppress);
			}
		}
	}

	public void VibrateAllAssigned(float leftLevel, float leftDuration, float rightLevel, float rightDuration, bool suppress = true)
	{
		for (int j = 0, count = _players.Length; j < count; j++)
		{
			InternalInputPlayer inputPlayerInternal = _players[j];
			if (inputPlayerInternal.isPlaying)
			{
				inputPlayerInternal.inputPlayer.Vibrate(leftLevel, leftDuration, rightLevel, rightDuration, suppress);
			}
		}
	}

	public void StopVibratingAllAssigned()
	{
		for (int j = 0, count = _players.Length; j < count; j++)
		{
			InternalInputPlayer inputPlayerInternal = _players[j];
			// we're not necessary check isPlaying for stop vibrating, it vibrates only when isPlaying: true
			inputPlayerInternal.inputPlayer.StopVibration();
		}
	}
	#endregion
	#region Input Type
	/// <summary>
	/// Re-runs automatic type selection for both players, primary before secondary.
	/// </summary>
	public void AutoAssignInputType()
	{
		primaryPlayerInternal.SetInputTypeWithHighestPriority(null);
		secondaryPlayerInternal.SetInputTypeWithHighestPriority(null);
	}
	#endregion

	#region Responded
	// there is a special function because return value is hard to interpret
	public Controller GetAnyRespondedController(IList<Controller> except = null)
	{
		// Joysticks are checked before the keyboard, and those listed in except are skipped. A
		// joystick responds when an axis is outside the range from -0.1 up to 0.1, where 0.1
		// counts and -0.1 does not, or when a button went down. The current axis value is used
		// rather than its delta, so a stick held still keeps matching. The mouse is never
		// considered.
		ReInput.ControllerHelper controllerHelper = ReInput.controllers;

		foreach (Joystick joystick in controllerHelper.Joysticks)
		{
			if (null == except || except.Contains(joystick) == false)
			{
				for (int j = 0; j < joystick.axisCount; j++)
				{
					float axisValue = joystick.GetAxis(j);
					if (axisValue < -0.1f ||
					    0.1f <= axisValue)
					{
						return joystick;
					}
				}

				if (joystick.GetAnyButtonDown())
				{
					return joystick;
				}
			}
		}

		// The keyboard is checked only after no joystick responded, and except is not consulted
		// for it.
		Keyboard keyboard = controllerHelper.Keyboard;
		if (keyboard.GetAnyButtonDown())
		{
			return keyboard;
		}

		return null;
	}
	#endregion

	#region Lock
	/// <summary>
	/// Locking sets every player's isActive to false and unlocking sets it to true for all,
	/// whatever each was before.
	/// </summary>
	public void LockInputPlayers(bool isLocked)
	{
		for (int j = 0; j < _players.Length; j++)
		{
			_players[j].isActive = !isLocked;
		}
	}
	#endregion
	#endregion
	#region Checks

	#region Input
	/// <summary>
	/// True when Rewired reports the mouse as assigned to a player; hasKeyboard does the same for
	/// the keyboard.
	/// </summary>
	public bool hasMouse
	{
		get { return _controllers.IsControllerAssigned(ControllerType.Mouse, _controllers.Mouse); }
	}
	public bool hasKeyboard
	{
		get { return _controllers.IsControllerAssigned(ControllerType.Keyboard, _controllers.Keyboard); }
	}
	#endregion
	#endregion
	#region Setup & Other

	#region Setup
	private void CaptureComponents()
	{
		_controllers = ReInput.controllers;
	}

	/// <summary>
	/// Creates the two wrapper structs, then one InternalInputPlayer per name in kPlayerNames.
	/// </summary>
	private void InitPlayers()
	{
		_playerHelper = new PlayerHelper(this);
		_internalPlayerHelper = new InternalPlayerHelper(this);

		foreach (InputPlayer.Name name in kPlayerNames)
		{
			InitPlayer(name);
		}
	}

	/// <summary>
	/// Stores the player at (int)name, so a name whose value is outside the array length would
	/// throw.
	/// </summary>
	private void InitPlayer(InputPlayer.Name name)
	{
		InternalInputPlayer inputPlayer = new InternalInputPlayer();
		inputPlayer.Init(name);

		_players[(int)name] = inputPlayer;
	}

	private void InitDefaultState()
	{
		// Touch input is turned into simulated mouse input.
		ReInput.touch.simulateMouseWithTouches = true;

		// to prevent crash on start game as there is no active state; for player we're sets Default controller in SettingsData
		ReInput.players.SystemPlayer.controllers.ClearAllControllers();
	}

	/// <summary>
	/// Each handler here is attached to a static event, so it must be paired with Unsubscribe when
	/// this object is destroyed.
	/// </summary>
	private void Subscribe()
	{
		ReInput.ControllerConnectedEvent += OnControllerConnected;
		ReInput.ControllerPreDisconnectEvent += OnControllerDisconnected;

		OptionsManager.onSettingsChanged += ApplySettings;
	}

	private void Unsubscribe()
	{
		ReInput.ControllerConnectedEvent -= OnControllerConnected;
		ReInput.ControllerPreDisconnectEvent -= OnControllerDisconnected;

		OptionsManager.onSettingsChanged -= ApplySettings;
	}
	#endregion

	#region Settings
	/// <summary>
	/// Only the vibration force is read from the settings.
	/// </summary>
	private void ApplySettings(SettingsData settings)
	{
		_vibrationForce = settings.vibrationForce;
	}

	private void ApplySettings()
	{
		// Reads the current settings from the OptionsManager singleton for the initial apply in
		// InitInternal.
		SettingsData settings = OptionsManager.I.settings;
		ApplySettings(settings);
	}
	#endregion

	#region Event Handlers
	private void DebugJoysticks()
	{
		IList<Joystick> joysticks = ReInput.controllers.Joysticks;
		for (int i = 0, count = joysticks.Count; i < count; i++)
		{
			Joystick joystick = joysticks[i];
		}
	}

	private void OnControllerConnected(ControllerStatusChangedEventArgs args)
	{
		// Connections of controllers other than joysticks are ignored; the joystick is looked up
		// by id and handed to subscribers through InvokeSafe.
		if (ControllerType.Joystick != args.controllerType) return;

		Joystick joystick = ReInput.controllers.GetJoystick(args.controllerId);

		DelegateUtility.InvokeSafe(gamepadConnected, joystick);
	}

	private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
	{
		if (ControllerType.Joystick != args.controllerType) return;

		Joystick joystick = ReInput.controllers.GetJoystick(args.controllerId);

		DelegateUtility.InvokeSafe(gamepadDisconnected, joystick);
	}
	#endregion
	#endregion
	#endregion

	#region Group Wrappers
	/// <summary>
	/// Read-only view yielding each slot's public InputPlayer. foreach works through the struct
	/// enumerator pattern, so no IEnumerable is involved.
	/// </summary>
	public struct PlayerHelper
	{
		#region Fields
		private readonly InputManager _owner;
		#endregion

		#region Properties
		public InputPlayer this[InputPlayer.Name name]
		{
			// Indexes by the name's integer value, matching how InitPlayer stored it.
			get { return _owner._players[(int)name].inputPlayer; }
		}
		#endregion

		#region Methods
		internal PlayerHelper(InputManager owner)
		{
			_owner = owner;
		}

		public Enumerator GetEnumerator() { return new Enumerator(_owner); }

		public struct Enumerator
		{
			#region Fields
			private readonly InputManager _owner;

			private int _index;
			#endregion

			#region Properties
			public InputPlayer Current
			{
				// Valid only after MoveNext has returned true; before that, _index is -1 and the
				// array access throws.
				get { return _owner._players[_index].inputPlayer; }
			}
			#endregion

			#region methods
			public Enumerator(InputManager owner)
			{
				_owner = owner;
				_index = -1;
			}

			public bool MoveNext()
			{
				// Example with two players: _index becomes 0 and 1 (true), then 2, where the
				// length check fails and enumeration stops.
				++_index;
				return _owner._players.Length > _index;
			}

			public void Reset()
			{
				_index = -1;
			}
			#endregion
		}
		#endregion
	}

	/// <summary>
	/// Same shape as PlayerHelper, but it yields the internal player objects and also exposes
	/// Count.
	/// </summary>
	public struct InternalPlayerHelper
	{
		#region Fields
		private readonly InputManager _owner;
		#endregion

		#region Properties
		public InternalInputPlayer this[InputPlayer.Name name]
		{
			get { return _owner._players[(int)name]; }
		}

		public int Count { get { return _owner._players.Length; } }
		#endregion

		#region Methods
		internal InternalPlayerHelper(InputManager owner)
		{
			_owner = owner;
		}

		public Enumerator GetEnumerator() { return new Enumerator(_owner); }

		public struct Enumerator
		{
			#region Fields
			private readonly InputManager _owner;

			private int _index;
			#endregion

			#region Properties
			public InternalInputPlayer Current
			{
				get { return _owner._players[_index]; }
			}
			#endregion

			#region methods
			public Enumerator(InputManager owner)
			{
				_owner = owner;
				_index = -1;
			}

			public bool MoveNext()
			{
				++_index;
				return _owner._players.Length > _index;
			}

			public void Reset()
			{
				_index = -1;
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
