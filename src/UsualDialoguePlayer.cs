using System.Collections;
using UnityEngine;

/// <summary>
/// Dialogue player of the walking scenes that can be locked: while locked it plays nothing.
/// Subclasses subscribe, while the player is enabled, to what locks it.
/// </summary>
public class UsualDialoguePlayer : BaseDialoguePlayer
{
	protected bool _isLocked;
	protected Coroutine _lockCoroutine;

	public override bool isAvailable { get { return !_isLocked && base.isAvailable; } }

	protected virtual void OnEnable()
	{
		Subscribe();
	}

	protected virtual void OnDisable()
	{
		Unsubscribe();
	}

	/// <summary>
	/// Nothing is played while locked.
	/// </summary>
	public override void Play(BaseDialogue dialogue)
	{
		if (_isLocked)
		{
			return;
		}

		base.Play(dialogue);
	}

	protected virtual void Subscribe() {}

	protected virtual void Unsubscribe() {}

	/// <summary>
	/// The lock is applied at the end of the frame, so a dialogue asked for in the frame the lock
	/// is lifted still sees the old state.
	/// </summary>
	protected IEnumerator SetLockStateCoroutine(bool isLocked)
	{
		yield return new WaitForEndOfFrame();

		_lockCoroutine = null;
		_isLocked = isLocked;
		if (isLocked)
		{
			Stop();
		}
	}
}
