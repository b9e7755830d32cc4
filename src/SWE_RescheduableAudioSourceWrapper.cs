/*
 * Runs one action after a real-time delay and keeps it scheduled across master menu pauses.
 * Pausing stops the coroutine and records the delay still left, and unpausing starts it again with
 * that remainder. The _isEventScheduled flag gates both steps and is cleared just before the
 * action runs.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class SWE_RescheduableAudioSourceWrapper : REV_RescheduableAudioWrapper
{
	private Coroutine _realTimeCoroutine;
	private System.Action _realTimeAction;
	private float _eventDelay; 
	private float _eventIvokeRealtime;
	private bool _isEventScheduled;

	#region MasterMenu

	protected override void OnMasterMenuPauseInternal()
	{
		StopRealTimeEventCoroutine();
	}

	protected override void OnMasterMenuUnPauseInternal()
	{
		ReInvokeRealTimeEvent();
	}

	#endregion

	#region REALTIME EVENT

	public void InvokeRealTimeEvent(System.Action action, float delay)
	{
		_isEventScheduled = true;
		_eventDelay = delay;
		// The absolute due time lets a pause work out how much of the delay is left.
		_eventIvokeRealtime = delay + Time.realtimeSinceStartup;

		_realTimeAction = action;
		_realTimeCoroutine = StartCoroutine(InvokeRealTime(action, _eventDelay));
	}

	private System.Collections.IEnumerator InvokeRealTime(System.Action action, float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		_isEventScheduled = false;
		action();
	}

	private void StopRealTimeEventCoroutine()
	{
		if (!_isEventScheduled) return;

		CoroutineUtility.StopCoroutineSafe(this, ref _realTimeCoroutine);

		UpdateRealtimeEventDelay();
	}

	private void ReInvokeRealTimeEvent()
	{
		if (!_isEventScheduled) return;

		// Restarting sets a new due time counted from now, using the remaining delay.
		InvokeRealTimeEvent(_realTimeAction, _eventDelay);
	}

	private void UpdateRealtimeEventDelay()
	{
		// Example: an event scheduled for 5 s at real time 10 is due at 15. A pause at 12 leaves 3
		// s, and a result already past due clamps to 0.
		_eventDelay = Mathf.Max(0f, _eventIvokeRealtime - Time.realtimeSinceStartup);
	}

	#endregion
}
