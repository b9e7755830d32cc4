using System;
using DALRITRO.Utilities;
using InputInternal;

/// <summary>
/// Survives scene loads and decides whether the game runs for one player or two. Co-op stays off
/// (None) until the active slot has it unlocked; then it is on (Coop) while the secondary input
/// player has a device, and Single otherwise. In co-op the control passes between the primary and
/// the secondary player.
/// </summary>
public sealed class CoopManager : UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>
{
	public event Action<CoopMode> onModeChanged;
	public event Action<CoopState> onStateChanged;

	private CoopAccess _access = CoopAccess.Locked;
	private CoopMode _mode = CoopMode.None;
	private CoopState _state = CoopState.None;
	private CoopState _prevState = CoopState.None;

	private InternalInputPlayer _secondaryPlayer;

	/// <summary>
	/// Mirrors the active slot. Setting it writes the slot too and re-evaluates the mode.
	/// </summary>
	public CoopAccess access
	{
		get { return _access; }
		set
		{
			_access = value;
			SaveManager.I.activeSlot.coopAccess = value;
			UpdateMode();
		}
	}

	public CoopMode mode
	{
		get { return _mode; }
	}

	/// <summary>
	/// Setting the same state again raises nothing; otherwise prevState keeps the one before.
	/// </summary>
	public CoopState state
	{
		get { return _state; }
		set
		{
			if (_state == value)
			{
				return;
			}

			_prevState = _state;
			_state = value;

			onStateChanged.InvokeSafe(_state);
		}
	}

	public CoopState prevState
	{
		get { return _prevState; }
	}

	/// <summary>
	/// The input player who holds control now: the secondary one only in the Secondary state.
	/// </summary>
	public InputPlayer.Name inputPlayer
	{
		get { return CoopState.Secondary == _state ? InputPlayer.Name.Secondary : InputPlayer.Name.Primary; }
	}

	protected override void InitInternal()
	{
		_secondaryPlayer = InputManager.I.secondaryPlayerInternal;

		CaptureAccess();
		Subscribe();
		UpdateMode();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
	}

	/// <summary>
	/// In co-op, hands control to the other player; in any other mode does nothing.
	/// </summary>
	public void TryToggleCoopPlayer()
	{
		if (CoopMode.Coop != _mode)
		{
			return;
		}

		state = CoopState.Secondary == _state ? CoopState.Primary : CoopState.Secondary;
	}

	private void CaptureAccess()
	{
		_access = SaveManager.I.activeSlot.coopAccess;
	}

	private void UpdateMode()
	{
		CoopMode newMode;

		if (CoopAccess.Unlocked != _access)
		{
			newMode = CoopMode.None;
		}
		else if (InputType.None != _secondaryPlayer.type)
		{
			newMode = CoopMode.Coop;
		}
		else
		{
			newMode = CoopMode.Single;
		}

		// The secondary player only plays (and feels vibration) in co-op.
		_secondaryPlayer.isPlaying = CoopMode.Coop == newMode;

		if (newMode == _mode)
		{
			return;
		}

		_mode = newMode;

		// The state follows the mode; a new co-op session starts with the primary player.
		switch (_mode)
		{
			case CoopMode.Coop:
				state = CoopState.Primary;
				break;

			case CoopMode.Single:
				state = CoopState.Single;
				break;

			default:
				state = CoopState.None;
				break;
		}

		onModeChanged.InvokeSafe(_mode);
	}

	#region Callbacks

	private void OnSecondaryInputTypeChanged(InputType inputType)
	{
		UpdateMode();
	}

	private void OnSaveSlotChanged()
	{
		CaptureAccess();
		UpdateMode();
	}

	private void OnSaveSlotCleared(int id)
	{
		CaptureAccess();
		UpdateMode();
	}

	private void OnSaveSlotCreated(int id)
	{
		CaptureAccess();
		UpdateMode();
	}

	#endregion

	#region Subscription

	private void Subscribe()
	{
		_secondaryPlayer.inputTypeChanged += OnSecondaryInputTypeChanged;

		SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated += OnSaveSlotCreated;
	}

	private void Unsubscribe()
	{
		if (null != _secondaryPlayer)
		{
			_secondaryPlayer.inputTypeChanged -= OnSecondaryInputTypeChanged;
		}

		SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;
	}

	#endregion
}
