/*
 * Shows which input device one player is using on the controls options screen: an icon plus a hint
 * object per device type, updated whenever the player's input type changes. In reassign mode the
 * hints are hidden, a hint text blinks, and the icon cycles through all device icons with a sound.
 * The cycle runs until the next input type change, which stops it and lands on the new device.
 * Init wires the audio server, caches transforms and builds the hint map, so it has to run before
 * the slot can react. The tweens and waits use unscaled time.
 */
using Localization;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using DALRITRO.Utilities;
using ResourceAspect = InputManager.ResourceAspect;
using UnityEngine;
using UnityEngine.UI;

public class OptionsControlsDeviceSlot : MonoBehaviour
{
	[SerializeField]
	private InputPlayer.Name _inputPlayer;
	[SerializeField]
	private Image _deviceIconImage;
	[SerializeField]
	private MasterMenuInternal.MasterMenuDeviceIconContainer _deviceIcons;
	[SerializeField]
	private Text _reassignHint;
	[SerializeField]
	private GameObject _deviceHints;
	[Header("Device hints")]
	[SerializeField]
	private GameObject _gamepadSteamHint;
	[SerializeField]
	private GameObject _gamepadXBoxHint;
	[SerializeField]
	private GameObject _gamepadDualShockHint;
	[SerializeField]
	private GameObject _gamepadUnknownHint;
	[SerializeField]
	private GameObject _keyboardHint;
	[SerializeField]
	private GameObject _otherHint;
    [SerializeField]
    private BaseAudioClipPreset _deviceSetAudio;
    [SerializeField]
    private BaseAudioClipPreset _deviceLoopAudio;

	private Dictionary<InputType, GameObject> _hintMap;
	private Transform _deviceIconTransform;
	private GameObject _reassignHintGameObject;
	private GameObject _currentDeviceHint;
	private Sequence _reassignHintBlinkSequence;
	private UIAudioServer _audioServer;
    private bool _isDeviceLooping;

	public InputPlayer.Name inputPlayer
	{
		get { return _inputPlayer; }
	}
	private InputPlayer player
	{
		// Returns null once InputManager is destroyed, which lets Unsubscribe skip cleanup during
		// shutdown.
		get { return InputManager.isDestroyed ? null : InputManager.I.players[_inputPlayer]; }
	}

	private void OnEnable()
	{
		Subscribe();
	}

	private void OnDisable()
	{
		Unsubscribe();
	}

	public void EnterReassignMode()
	{
		_deviceHints.SetActive(false);
		_reassignHintGameObject.SetActive(true);
		StartReassignHintBlink();
		StartDeviceSlotLoop();
	}

	public void LeaveReassignMode()
	{
		StopReassignHintBlink();
		_deviceHints.SetActive(true);
		_reassignHintGameObject.SetActive(false);
	}

	public void Init(UIAudioServer audioServer)
	{
		_audioServer = audioServer;
		_deviceIconTransform = _deviceIconImage.transform;
		_reassignHintGameObject = _reassignHint.gameObject;
		// The maps are built before the visuals because UpdateOnInputType looks up hints in
		// _hintMap.
		InitMaps();
		InitVisuals();
		Subscribe();
	}

	private void InitMaps()
	{
		_hintMap = new Dictionary<InputType, GameObject>(Comparers.InputTypeComparer)
		{
			{ InputType.GamepadSteam , _gamepadSteamHint },
			{ InputType.GamepadXbox , _gamepadXBoxHint },
			{ InputType.GamepadDualShock , _gamepadDualShockHint },
			{ InputType.GamepadUnknown , _gamepadUnknownHint },
			{ InputType.Keyboard, _keyboardHint },
		};
		// Every mapped hint starts hidden, so only the one chosen for the current type ends up
		// active.
		foreach (var pair in _hintMap)
		{
			pair.Value.SetActive(false);
		}
	}

	private void InitVisuals()
	{
		var inputType = player.type;
		UpdateOnInputType(inputType);
		_reassignHintGameObject.SetActive(false);
	}

	private void Subscribe()
	{
		player.inputTypeChanged += OnInputTypeChanged;
	}

	private void Unsubscribe()
	{
		if (player != null)
		{
			player.inputTypeChanged -= OnInputTypeChanged;
		}
	}

	private void OnInputTypeChanged(InputType inputType)
	{
        StopDeviceSlotLoop();
		UpdateOnInputType(inputType);
	}

	private void UpdateOnInputType(InputType inputType)
	{
		Sprite sprite = null;
		_deviceIcons.TryGet(inputType, ref sprite);
		_deviceIconImage.sprite = sprite;

		// hint starts as _otherHint and keeps that value unless the lookup in _hintMap replaces
		// it.
		GameObject hint = _otherHint;
		DictionaryUtility.TryGetValue(_hintMap, inputType, ref hint);
		// The previous hint is hidden only when a different one takes over, so picking the same
		// hint again never switches it off.
		if (null != _currentDeviceHint && _currentDeviceHint != hint)
		{
			_currentDeviceHint.SetActive(false);
		}
		_currentDeviceHint = hint;
		_currentDeviceHint.SetActive(true);
	}

	private void StartReassignHintBlink()
	{
		float initialAlpha = _reassignHint.color.a;
		// Restores the alpha read before blinking; it is attached to both fades so that killing
		// the loop mid-fade leaves the text at its original alpha.
		TweenCallback refreshInitialAlpha = () =>
		{
			Color color = _reassignHint.color;
			color.a = initialAlpha;
			_reassignHint.color = color;
		};
		// Fades out over 0.5 s and back in over 0.5 s, repeating until StopReassignHintBlink kills
		// the sequence.
		_reassignHintBlinkSequence = DOTween.Sequence().SetUpdate(true)
			.Append(_reassignHint.DOFade(0f, 0.5f).OnKill(refreshInitialAlpha))
			.Append(_reassignHint.DOFade(initialAlpha, 0.5f).OnKill(refreshInitialAlpha))
			.SetLoops(-1);
	}

	private void StopReassignHintBlink()
	{
		_reassignHintBlinkSequence.Kill(false);
	}

    private void StartDeviceSlotLoop()
    {
        StartCoroutine(LoopDeviceSlot());
    }

    private void StopDeviceSlotLoop()
    {
        _isDeviceLooping = false;
    }

    private IEnumerator LoopDeviceSlot()
    {
        var icons = _deviceIcons.array;
            var iconsCount = icons.Length;
        _isDeviceLooping = true;
		while (_isDeviceLooping)
		{
            // The flag is checked before each icon. If an input type change clears it during a
            // wait, the loop exits without overwriting the sprite UpdateOnInputType just set.
            for(int i=0;i<iconsCount && _isDeviceLooping; i++){
			var nextDevice = icons[i];
			 _audioServer.Play(_deviceLoopAudio);
			_deviceIconImage.sprite = nextDevice;
			yield return new WaitForSecondsRealtime(0.2f);
            }
		}
        // After the cycle ends, the set sound plays and the icon drops one unit for 0.2 s before
        // moving back.
        _audioServer.Play(_deviceSetAudio);
        var posY = _deviceIconTransform.localPosition.y;
        _deviceIconTransform.ReplaceLocalY(posY - 1);
        yield return new WaitForSecondsRealtime(0.2f);
        _deviceIconTransform.ReplaceLocalY(posY);
    }
}
