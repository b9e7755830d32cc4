/*
 * Keeps vsync, display mode and gamepad-driven input types in line with the player's settings.
 * Settings from OptionsManager store the wanted resolution and fullscreen flag. A window change is
 * requested only when these differ from the live screen. A coroutine then waits a few frames,
 * reads back what the screen became, stores it, and raises onScreenChanged if the result differs
 * from the request. Update also raises that event whenever the fullscreen flag flips on its own.
 * Gamepad connects and disconnects reset both players' input types unless
 * canHandleGamepadConnection is off.
 */
using UnityEngine;
using System.Collections;
using Rewired;
using DALRITRO.Utilities;

[AddComponentMenu("Scripts/Managers/Hardware Manager")]
public class HardwareManager : UnityAutoSingleton<HardwareManager, UnityAutoSingleton.ImmortalAspect>
{
	const int kVSyncOff = 0;
	/// <summary>
	/// Maps to QualitySettings.vSyncCount: 1 waits for every vertical blank, 0 does not wait.
	/// </summary>
	const int kVSyncOn = 1;

	public event System.Action<ScreenResolution, bool> onScreenChanged;

	HardwareManagerInternal.HardwareManagerNotificationController _notificationController;

	/// <summary>
	/// Kept so that a new check can stop the one still running.
	/// </summary>
	Coroutine _checkScreenChangeSuccessCoroutine;

	/// <summary>
	/// Holds the requested values after OnSettingsChanged, and the read-back values after the check
	/// coroutine.
	/// </summary>
	ScreenResolution _currentResolution;
	bool _isFullscreen;

	public bool canHandleGamepadConnection
	{
		get;
		set;
	}

	public bool showPlayerControllerNotifications
	{
		get
		{
			// Before InitInternal there is no controller, so the getter returns false and the
			// setter is ignored.
			return _notificationController?.showPlayerControllerNotifications ?? false;
		}
		set
		{
			if (_notificationController != null)
			{
				_notificationController.showPlayerControllerNotifications = value;
			}
		}
	}

	// Monobehaviour.

	void Update()
	{
		var isFullscreen = Screen.fullScreen;
		if (_isFullscreen != isFullscreen)
		{
			_isFullscreen = isFullscreen;
			// Passes the stored resolution, not a fresh reading of the window size.
			onScreenChanged.InvokeSafe(_currentResolution, _isFullscreen);
		}
	}

	protected override void InitInternal()
	{
		canHandleGamepadConnection = true;
		_notificationController = new HardwareManagerInternal.HardwareManagerNotificationController();

		ApplySettings();
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		// The controller is disposed before the handlers are removed.
		_notificationController.Dispose();
		Unsubscribe();
	}

	void UpdateVSync(bool isOn)
	{
		QualitySettings.vSyncCount = isOn ? kVSyncOn : kVSyncOff;
	}

	void UpdateResolution()
	{
		// For example, 1920x1080 is wanted but the window is 1280x720, so it is set and checked.
		// When both the size and the fullscreen flag already match, nothing is requested.
		if (_isFullscreen != Screen.fullScreen || !_currentResolution.EqualDimensions(ScreenUtility.currentWindowSize))
		{
			var resolution = (Resolution)_currentResolution;
			ScreenUtility.SetResolution(resolution, _isFullscreen);
			CheckScreenChangeSuccess();
		}
	}

	void CheckScreenChangeSuccess()
	{
		// A second change within the wait window cancels the first check, so only the latest
		// request is read back.
		this.StopCoroutineSafe(ref _checkScreenChangeSuccessCoroutine);
		_checkScreenChangeSuccessCoroutine = StartCoroutine(CheckScreenChangeSuccessCoroutine());
	}

	IEnumerator CheckScreenChangeSuccessCoroutine()
	{
		// Two frames plus the end of the frame give the new mode time to take effect before it is
		// read.
		yield return null;
		yield return null;
		yield return CoroutineUtility.frameEnd;

		bool isValid = false;

		var isFullscreen = Screen.fullScreen;
		// For example, fullscreen was asked for but the screen stayed windowed: the stored flag
		// becomes false and the event reports it. A request that fully succeeds raises nothing.
		if (_isFullscreen != isFullscreen)
		{
			_isFullscreen = isFullscreen;
			isValid = true;
		}

		var currentResolution = ScreenUtility.currentWindowSize;
		if (!_currentResolution.EqualDimensions(currentResolution))
		{
			_currentResolution = currentResolution;
			isValid = true;
		}

		if (isValid)
		{
			onScreenChanged.InvokeSafe(_currentResolution, _isFullscreen);
		}
	}

	void ApplySettings()
	{
		var settings = OptionsManager.I.settings;
		OnSettingsChanged(settings);
	}

	void OnGamepadConnected(Joystick gamepad)
	{
		if (!canHandleGamepadConnection)
		{
			return;
		}

		var inputManager = InputManager.I;
		// Both players get the same reset.
		inputManager.primaryPlayerInternal.SetPreferredInputType(null);
		inputManager.secondaryPlayerInternal.SetPreferredInputType(null);
	}

	void OnGamepadDisconnected(Joystick gamepad)
	{
		if (!canHandleGamepadConnection)
		{
			return;
		}

		var inputManager = InputManager.I;
		inputManager.primaryPlayerInternal.ResetInputTypeOnGamepadDisconnect(gamepad);
		inputManager.secondaryPlayerInternal.ResetInputTypeOnGamepadDisconnect(gamepad);
	}

	void OnSettingsChanged(SettingsData settings)
	{
		// Stored first because UpdateResolution compares these fields with the live screen.
		_currentResolution = settings.resolution;
		_isFullscreen = settings.fullscreen;
		UpdateVSync(settings.vsync);
		UpdateResolution();
	}

	void Subscribe()
	{
		_ = InputManager.I; // Make sure the InputManager is initialized before subscription
		InputManager.gamepadConnected += OnGamepadConnected;
		InputManager.gamepadDisconnected += OnGamepadDisconnected;
		OptionsManager.onSettingsChanged += OnSettingsChanged;
	}

	void Unsubscribe()
	{
		// The InputManager handlers are only removed while it is not destroyed. The OptionsManager
		// handler is removed either way.
		if (!InputManager.isDestroyed)
		{
			_ = InputManager.I; // Make sure the InputManager is initialized before unsubscription
			InputManager.gamepadConnected -= OnGamepadConnected;
			InputManager.gamepadDisconnected -= OnGamepadDisconnected;
		}

		OptionsManager.onSettingsChanged -= OnSettingsChanged;
	}
}
