/*
 * Extends the usual dialogue player so it stays quiet around landing-screen UI: a starting race
 * locks and stops it, opening any of four windows locks and stops it, and closing one clears the
 * lock. Popup changes are handed to the base class's lock coroutine, and Unsubscribe removes
 * exactly the handlers Subscribe adds.
 */
using System;
using DALRITRO.Landings;
using DALRITRO.Utilities;

public class LND_DialoguePlayer : UsualDialoguePlayer {
	protected override void Subscribe() {
		base.Subscribe();

		LND_RaceStarter.onRaceIsStarting += OnRaceIsStarting;

		LND_Callboard.onStateChanged        += OnWindowStateChanged;
		LND_PetInventory.onStateChanged     += OnWindowStateChanged;
		LND_ItemInventory.onStateChanged    += OnWindowStateChanged;
		LND_Mailbox.onStateChanged          += OnWindowStateChanged;

		PopupWindow.onStateChanged += OnPopupStateChanged;
	}

	protected override void Unsubscribe() {
		base.Unsubscribe();

		LND_RaceStarter.onRaceIsStarting -= OnRaceIsStarting;

		LND_Callboard.onStateChanged        -= OnWindowStateChanged;
		LND_PetInventory.onStateChanged     -= OnWindowStateChanged;
		LND_ItemInventory.onStateChanged    -= OnWindowStateChanged;
		LND_Mailbox.onStateChanged          -= OnWindowStateChanged;

		PopupWindow.onStateChanged -= OnPopupStateChanged;
	}

	private void OnRaceIsStarting() {
		_isLocked = true;
		Stop();
	}

	private void OnWindowStateChanged(bool open) {
		// The lock follows the most recent window event.
		_isLocked = open;
		if (open) {
			Stop();
		}
	}

	private void OnPopupStateChanged(bool open) {
		// Stops any pending lock coroutine first, so only the latest popup change takes effect.
		CoroutineUtility.StopCoroutineSafe(this, ref _lockCoroutine);
		_lockCoroutine = StartCoroutine(SetLockStateCoroutine(open));
	}
}
