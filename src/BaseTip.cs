/*
 * Shared lifecycle for button tips. Awake resolves which input player to follow and subscribes to
 * gameplay option changes. When a player is resolved, it also subscribes to that player's input
 * type changes. It then applies the current input type and button-icon option. Subclasses supply
 * sprite and visibility logic, which depends on three flags: the parent's active state, the
 * manager's enable request and the omitted option.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseTip : MonoBehaviour
{
	[SerializeField]
	protected TipPlayerName _inputPlayer = TipPlayerName.Auto;

	protected InputPlayer.Name? _inputPlayerName;
	protected bool _isActive = false;						//	tip received set active from parent
	protected bool _isEnabled = true;					//	tip manager request enable/disable
	protected bool _isOmitted = false;						//	option to hide buttons

	public bool isActive { get { return _isActive; } }
	public TipPlayerName inputPlayer { get { return _inputPlayer; } }

	public abstract void Enable(bool isEnabled);
	public abstract void SetActive();
	public abstract void SetPassive();
	protected abstract void UpdateInputTypeInternal(InputType inputType);
	protected abstract void CaptureRenderer();

	/// <summary>
	/// Tips set to a specific player ignore this call.
	/// </summary>
	public void UpdateInputType(InputType inputType)
	{
		if(TipPlayerName.Auto == _inputPlayer)
		{
			UpdateInputTypeInternal(inputType);
		}
	}

	protected void SetGameObjectActive(bool isActive)
	{
		gameObject.SetActive(isActive);
	}

	protected virtual void Awake()
	{
		_isEnabled = true;
		// If this yields no value, the input subscription and input type preset below are skipped.
		_inputPlayerName = TipHelper.Convert(_inputPlayer);
		CaptureRenderer();
		Subscribe();
		// CaptureRenderer runs first because the subclass sprite setters use the renderer; the
		// omitted flag is read before OnOmittedStateChanged applies visibility.
		PresetInputType();
		CaptureOmittedState();
		OnOmittedStateChanged();
	}

	protected virtual void OnDestroy()
	{
		Unsubscribe();
	}

	protected virtual void OnOmittedStateChanged()
	{
		Enable(_isEnabled);
	}

	private void OnGameplaySettingsChanged(GameplayData data)
	{
		// Omitted means the button-icons option is off; an unchanged value returns early so Enable
		// is not re-run.
		bool isOmitted = !data.buttonIcons;
		if (isOmitted == _isOmitted)
		{
			//	no change
			return;
		}

		_isOmitted = isOmitted;
		OnOmittedStateChanged();
	}

	private void Subscribe()
	{
		OptionsManager.onGameplayChanged += OnGameplaySettingsChanged;
		if (_inputPlayerName.HasValue)
		{
			UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.players[_inputPlayerName.Value].inputTypeChanged += UpdateInputTypeInternal;
		}
	}

	private void Unsubscribe()
	{
		OptionsManager.onGameplayChanged -= OnGameplaySettingsChanged;
		// Skips unsubscribing from input once the InputManager singleton is gone, so teardown does
		// not touch it.
		if (!UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect>.isDestroyed)
		{
			if (_inputPlayerName.HasValue)
			{
				UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.players[_inputPlayerName.Value].inputTypeChanged -= UpdateInputTypeInternal;
			}
		}
	}

	private void PresetInputType()
	{
		if (_inputPlayerName.HasValue)
		{
			var inputPlayer = UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.players[_inputPlayerName.Value];
			UpdateInputTypeInternal(inputPlayer.type);
		}
	}

	private void CaptureOmittedState()
	{
		_isOmitted = !UnityAutoSingleton<OptionsManager, UnityAutoSingleton.ImmortalAspect>.I.gameplay.buttonIcons;
	}
}
