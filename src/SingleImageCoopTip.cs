/*
 * Single image tip that, when left on Auto, follows the coop manager. In the secondary coop state
 * it draws from the secondary container, otherwise from the primary one. It takes the input type
 * from the coop manager's current input player. Tips bound to a specific player always use the
 * primary container.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SingleImageCoopTip : SingleImageTip
{
	[SerializeField]
	private TipContainer _secondaryTipContainer = null;
	[SerializeField]
	private bool _ignorePassive = false;

	private TipContainer _activeTipContainer = null;

	protected override void Awake()
	{
		// The container is chosen before base.Awake so the base preset of the input type already
		// uses it.
		Subscribe();
		PresetState();
		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Unsubscribe();
	}

	public override void SetPassive()
	{
		// With _ignorePassive set, the tip keeps its active state and visibility when told to go
		// passive.
		if(!_ignorePassive)
		{
			base.SetPassive();
		}
	}

	protected override void UpdateInputTypeInternal(InputType inputType)
	{
		SetSprite(TipContainerHelper.GetSpriteSafe(_activeTipContainer, inputType));
	}

	private void Subscribe()
	{
		if(_inputPlayer == TipPlayerName.Auto)
		{
			UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.onStateChanged += OnCoopStateChanged;
		}
	}

	private void Unsubscribe()
	{
		if(!UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.isDestroyed)
		{
			UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.onStateChanged -= OnCoopStateChanged;
		}
	}

	private void PresetState()
	{
		if(_inputPlayer != TipPlayerName.Auto)
		{
			_activeTipContainer = _tipContainer;
			return;
		}
		CoopState state = UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.state;
		OnCoopStateChanged(state);
	}

	private void OnCoopStateChanged(CoopState state)
	{
		_activeTipContainer = (state == CoopState.Secondary) ? _secondaryTipContainer : _tipContainer;

		InputPlayer.Name name = UnityAutoSingleton<CoopManager, UnityAutoSingleton.ImmortalAspect>.I.inputPlayer;
		var players = UnityAutoSingleton<InputManager, UnityAutoSingleton.ImmortalAspect, InputManager.ResourceAspect>.I.players;
		InputPlayer player = players[name];
		UpdateInputTypeInternal(player.type);
	}
}
