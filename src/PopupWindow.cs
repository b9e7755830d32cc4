/*
 * Shows a modal popup with a localized message and two buttons, and is reached through the
 * singleton instance I. Open stores the callbacks, button sprites, pause flag and which buttons
 * close the window, then shows it. A press restores time if the popup paused it, closes the window
 * when that button is allowed to, then runs the matching callback. The static onStateChanged event
 * reports true on open and false on close.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class PopupWindow : UnitySemiSingleton<PopupWindow>
{
	/// <summary>
	/// Static, so listeners receive open and close changes without holding a reference to the
	/// instance.
	/// </summary>
	public static event Action<bool> onStateChanged;

	[SerializeField]
	private ButtonSpritePresetContainer _sprites;

	[SerializeField]
	private EclipsePreset _openEclipsePreset;

	[SerializeField]
	private EclipsePreset _closeEclipsePreset;

	[SerializeField]
	private UIEclipse _eclipse;

	[SerializeField]
	private Localization.Localizable _localizable;

	[SerializeField]
	private CanvasGroup _canvasGroup;

	[SerializeField]
	private Button _leftButton;

	[SerializeField]
	private Button _rightButton;

	/// <summary>
	/// Chosen per Open call; it decides whether a left or right press also hides the window.
	/// </summary>
	private CloseButton _closeButton;

	private bool _isOpened;

	/// <summary>
	/// Set by Open; when true, time was set to 0 on open and is restored on the next button press.
	/// </summary>
	private bool _pause;

	private Action _onLeftButtonPress;

	private Action _onRightButtonPress;

	private TimeManager _timeManager;

	private GameUIAudioReceiver _audioReceiver;

	protected override void Awake()
	{
		base.Awake();

		I.Init();
	}

	protected override void InitInternal()
	{
		_timeManager = TimeManager.I;
		_audioReceiver = GameUIAudioReceiver.I;

		// The popup starts hidden until Open is called.
		CanvasUtility.Hide(_canvasGroup);

		_eclipse.Init();

		InitButtons();
	}

	private void InitButtons()
	{
		UIButtonHelper.SetExclusiveListener(_leftButton, OnLeftButtonPress);
		UIButtonHelper.SetExclusiveListener(_rightButton, OnRightButtonPress);
	}

	private void OnLeftButtonPress()
	{
		// Presses while the window is closed are ignored, so stale callbacks from an earlier Open
		// never run.
		if (!_isOpened)
		{
			return;
		}

		if (_pause)
		{
			// Time is restored on any press, even when this button leaves the window open.
			_timeManager.Restore();
		}

		if (CloseButton.Left == _closeButton || CloseButton.Both == _closeButton)
		{
			CloseInternal();
		}

		// Runs after CloseInternal, so a callback that calls Open again finds the window closed
		// and can reopen it.
		_onLeftButtonPress.InvokeSafe();
	}

	private void OnRightButtonPress()
	{
		if (!_isOpened)
		{
			return;
		}

		if (_pause)
		{
			_timeManager.Restore();
		}

		if (CloseButton.Right == _closeButton || CloseButton.Both == _closeButton)
		{
			CloseInternal();
		}

		_onRightButtonPress.InvokeSafe();
	}

	public void Open(string localizationKey, Action onLeftButtonPress, Action onRightButtonPress,
		ButtonName leftName, ButtonName rightName, bool pause = false, CloseButton closeButton = CloseButton.Both, bool clickSound = true)
	{
		// A second Open while one is showing is dropped, including its callbacks.
		if (_isOpened)
		{
			return;
		}

		_closeButton = closeButton;
		_onLeftButtonPress = onLeftButtonPress;
		_onRightButtonPress = onRightButtonPress;

		UIButtonHelper.SetSprites(_leftButton, _sprites, leftName);
		UIButtonHelper.SetSprites(_rightButton, _sprites, rightName);

		_pause = pause;

		OpenInternal(localizationKey, clickSound);
	}

	private void OpenInternal(string localizationKey, bool clickSound)
	{
		// Set first so the button handlers accept presses as soon as the window is visible.
		_isOpened = true;

		_localizable.Refresh(localizationKey);

		EclipseHelper.Fade(_eclipse, _openEclipsePreset);

		CanvasUtility.Show(_canvasGroup);

		if (clickSound)
		{
			_audioReceiver.Click();
		}

		if (_pause)
		{
			_timeManager.Set(0f);
		}

		onStateChanged.InvokeSafe(true);
	}

	public void Close()
	{
		// Behaves exactly like a right-button press: the window hides only when closeButton is
		// Right or Both.
		OnRightButtonPress();
	}

	private void CloseInternal()
	{
		_isOpened = false;

		EclipseHelper.Fade(_eclipse, _closeEclipsePreset);

		CanvasUtility.Hide(_canvasGroup);

		_audioReceiver.Click();

		onStateChanged.InvokeSafe(false);
	}
}
