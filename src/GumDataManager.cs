/*
 * Exposes, through a singleton, the gum count and inventory-discovered flag of the active save
 * slot. It re-captures the slot's GumStorage whenever SaveManager reports a slot change, clear or
 * creation. Only count changes raise onGumCountChanged.
 */
using System;
using DALRITRO.Utilities;

public sealed class GumDataManager : UnityAutoSingleton<GumDataManager, UnityAutoSingleton.ImmortalAspect>
{
	public event Action onGumCountChanged;


	private GumStorage _storage;


	public int count {
		get {
			return _storage.count;
		}
		set {
			// Negative values and values equal to the current count are ignored, so the event
			// fires only on a real change. For example, setting 3 when the count is 3 does
			// nothing.
			if (value != _storage.count && value >= 0) {
				_storage.count = value;


				this.onGumCountChanged.InvokeSafe ();
			}
		}
	}

	public bool discoveredInInventory {
		get {
			return _storage.discoveredInInventory;
		}
		set {
			_storage.discoveredInInventory = value;
		}
	}


	protected override void OnDestroyInternal ()
	{
		Unsubscribe ();
	}

	protected override void InitInternal ()
	{
		CaptureStorage ();

		Subscribe ();
	}


	private void CaptureStorage ()
	{
		// GumStorage is a class, so writes through this reference land directly in the active
		// slot's data.
		_storage = SaveManager.I.activeSlot.gumStorage;
	}


	private void OnSaveSlotChanged ()
	{
		CaptureStorage ();
	}

	private void OnSaveSlotCleared (int id)
	{
		CaptureStorage ();
	}

	private void OnSaveSlotCreated (int id)
	{
		CaptureStorage ();
	}


	private void Subscribe ()
	{
		SaveManager.onSaveSlotChanged += OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared += OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated += OnSaveSlotCreated;
	}

	private void Unsubscribe ()
	{
		SaveManager.onSaveSlotChanged -= OnSaveSlotChanged;
		SaveManager.onSaveSlotCleared -= OnSaveSlotCleared;
		SaveManager.onSaveSlotCreated -= OnSaveSlotCreated;
	}
}
