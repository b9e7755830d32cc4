/*
 * Race input zone. Init caches the primary player and the inventory slots, then registers every
 * slot backlight and the bag backlight. Each UpdateInput walks a priority chain: master menu, all
 * non-blocking handlers, blocking handlers, the primary player's horn, per-player buttons, the
 * active backlight, then navigation. Any step that consumes input ends the frame. Enable and
 * disable (un)subscribe to inventory and coop state. Coop changes pick which player the zone
 * reads, and inventory open/close locks or unlocks a highlighted slot.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;
using Rewired;


public class RaceMainZone : InputZone
{
	/// <summary>
	/// Setting result to true consumes the input, and the rest of the UpdateInput chain is skipped.
	/// </summary>
	public delegate void BlockingInputHandler(InputPlayer player, out bool result);

	public delegate void NonBlockingInputHandler(InputPlayer player);



	[SerializeField] protected ZoneNameStableEnum _name;

	InventoryModificatorSlotsController _slotsController;
	HashSet<BaseBacklight> _slotBacklights;
	InputPlayer _primaryPlayer;

	HashSet<BlockingInputHandler> _blockingHandlers;
	HashSet<NonBlockingInputHandler> _nonBlockingHandlers;



	public override ZoneName zoneName => _name;





	void OnEnable()
	{
		Subscribe();
	}

	void OnDisable()
	{
		Unsubscribe();
	}

	public override void Init(InputZoneManager owner)
	{
		base.Init(owner);

		// Order matters here. CaptureSlotsBacklights reads the controller from CaptureComponents,
		// and the last two calls need _slotBacklights.
		CapturePrimaryInputPlayer();
		CaptureComponents();
		InitCurrentBacklight();
		InitHandlerCollections();
		CaptureSlotsBacklights();
		InitInputZoneBacklights();
		CheckAndHighlightInventorySlotBacklight();
	}

	public override void UpdateInput()
	{
		if (CheckMasterMenuForAllInputPlayers())
			return;

		UpdateNonBlockingHandlers();

		if (UpdateBlockingHandlers())
			return;


		// Always read from the primary player, whichever player the zone is currently following.
		if (UpdateHornPrimary())
			return;

		if (UpdateNonNavigation())
			return;

		// The backlight gets input only while active. If it consumes the input, navigation is
		// skipped.
		if (currentBacklight && currentBacklight.isActive && currentBacklight.UpdateInput(inputPlayer))
			return;

		UpdateNavigation();
	}


	public void AddHandler(BlockingInputHandler handler)
	{
		_blockingHandlers.Add(handler);
	}

	public void AddHandler(NonBlockingInputHandler handler)
	{
		_nonBlockingHandlers.Add(handler);
	}

	public void RemoveHandler(BlockingInputHandler handler)
	{
		_blockingHandlers.Remove(handler);
	}

	public void RemoveHandler(NonBlockingInputHandler handler)
	{
		_nonBlockingHandlers.Remove(handler);
	}


	/// <summary>
	/// Returns true only if the slots are unlocked and an active slot backlight is already current.
	/// Otherwise it highlights slotToHighlight when there is one and returns false, so a first
	/// navigation press only selects a slot.
	/// </summary>
	public bool CheckAndHighlightInventorySlotBacklight()
	{
		if (_slotsController.isLocked)
			return false;

		if (currentBacklight && currentBacklight.isActive && _slotBacklights.Contains(currentBacklight))
			return true;

		var slot = _slotsController.slotToHighlight;
		if (null != slot)
		{
			currentBacklight = slot.backlight;
			ShowCurrentBacklightOrGivenWithSound(currentBacklight);
		}

		return false;
	}





	bool UpdateBlockingHandlers()
	{
		var player = inputPlayer;
		var result = false;

		// HashSet order is undefined, so there is no set order among blocking handlers. A handler
		// that adds or removes handlers during this loop makes the enumeration throw.
		foreach (var handler in _blockingHandlers)
		{
			handler(player, out result);
			if (result)
				return true;
		}

		return false;
	}

	void UpdateNonBlockingHandlers()
	{
		var player = inputPlayer;

		foreach (var handler in _nonBlockingHandlers)
		{
			handler(player);
		}
	}

	bool UpdateHornPrimary()
	{
		var result = false;

		if (_primaryPlayer.GetButtonDown((int)ActionName.Horn))
		{
			Input_Horn();
			result = true;
		}

		return result;
	}

	bool UpdateNonNavigation()
	{
		var result = false;
		var player = inputPlayer;

		// Players with any other name get no button actions.
		switch (player.name)
		{
			case InputPlayer.Name.Primary: result = UpdateNonNavigationPrimary(player); break;
			case InputPlayer.Name.Secondary: result = UpdateNonNavigationSecondary(player); break;
		}

		return result;
	}

	bool UpdateNonNavigationPrimary(InputPlayer inputPlayer)
	{
		var result = false;

		if (inputPlayer.GetButtonDown((int)ActionName.Menu) || inputPlayer.GetButtonDown((int)ActionName.BackButton))
		{
			Input_Inventory();
			result = true;
		}

		return result;
	}

	bool UpdateNonNavigationSecondary(InputPlayer inputPlayer)
	{
		var result = false;

		if (inputPlayer.GetButtonDown((int)ActionName.Rally) || inputPlayer.GetButtonDown((int)ActionName.A_Button))
		{
			Input_Gum();
			result = true;
		}

		return result;
	}

	void UpdateNavigation()
	{
		if (inputPlayer.up)
			Input_Up();

		if (inputPlayer.down)
			Input_Down();

		if (inputPlayer.left)
			Input_Left();

		if (inputPlayer.right)
			Input_Right();
	}


	/// <summary>
	/// Moves along the route only when a slot was already highlighted. Otherwise the press just
	/// highlights one.
	/// </summary>
	void Input_Up()
	{
		if (CheckAndHighlightInventorySlotBacklight())
			ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.up);
	}

	void Input_Down()
	{
		if (CheckAndHighlightInventorySlotBacklight())
			ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.down);
	}

	void Input_Left()
	{
		CheckAndHighlightInventorySlotBacklight();
	}

	void Input_Right()
	{
		CheckAndHighlightInventorySlotBacklight();
	}

	void Input_Horn()
	{
		BaseRaceManager.I.vehicle.Horn();
	}

	void Input_Inventory()
	{
		RaceInventory.I.Open();
	}

	void Input_Gum()
	{
		Race.GumManager.I.TryUse();
	}


	void CaptureSlotsBacklights()
	{
		_slotBacklights = new HashSet<BaseBacklight>();

		foreach (var slot in _slotsController.slots)
		{
			_slotBacklights.Add(slot.backlight);
		}
	}

	void CapturePrimaryInputPlayer()
	{
		_primaryPlayer = InputManager.I.primaryPlayer;
	}

	void CaptureComponents()
	{
		_slotsController = RaceInventory.I.slotsController;
	}

	void InitHandlerCollections()
	{
		// Both sets start empty: the eight-null array collapses to one null entry, which Clear
		// removes.
		_blockingHandlers = new HashSet<BlockingInputHandler>(new BlockingInputHandler[8]);
		_blockingHandlers.Clear();

		_nonBlockingHandlers = new HashSet<NonBlockingInputHandler>(new NonBlockingInputHandler[8]);
		_nonBlockingHandlers.Clear();
	}

	void InitInputZoneBacklights()
	{
		foreach (var backlight in _slotBacklights)
		{
			AddBacklight(backlight);
		}

		AddBacklight(RaceInventory.I.bagBacklight);
	}

	void InitCurrentBacklight()
	{
		currentBacklight = null;
	}

	void Subscribe()
	{
		RaceInventory.onStateChanged += OnInventoryStateChanged;
		CoopManager.I.onStateChanged += OnCoopStateChanged;
	}

	void Unsubscribe()
	{
		RaceInventory.onStateChanged -= OnInventoryStateChanged;

		// CoopManager may already be destroyed at teardown, so unsubscribing is skipped then.
		if (!CoopManager.isDestroyed)
			CoopManager.I.onStateChanged -= OnCoopStateChanged;
	}

	/// <summary>
	/// Every state other than Secondary routes input to the primary player.
	/// </summary>
	void OnCoopStateChanged(CoopState state)
	{
		switch (state)
		{
			case CoopState.Single: {
				inputPlayerName = InputPlayer.Name.Primary;
				break;
			}
			case CoopState.Secondary: {
				inputPlayerName = InputPlayer.Name.Secondary;
				break;
			}
			default: {
				inputPlayerName = InputPlayer.Name.Primary;
				break;
			}
		}
	}

	void OnInventoryStateChanged(bool open)
	{
		// Also returns when currentBacklight is null, since the set holds only slot backlights.
		if (!_slotBacklights.Contains(currentBacklight))
			return;

		if (open)
		{
			currentBacklight.Lock();
		}
		else
		{
			currentBacklight.Unlock();
		}
	}
}
