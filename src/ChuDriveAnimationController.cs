/*
 * Receives animation events for the driver: it plays step and shake-off sounds, and at the end of
 * the stand-up it sets isStanding and raises onEndStandup.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class ChuDriveAnimationController : MonoBehaviour
{
	[SerializeField] private SceneRandomAudioClipPlayer _stepAudio;
	[SerializeField] private AudioSource _shakeOffAudio;

	public event Action onEndStandup;

	private bool _isStanding;

	public bool isStanding { get { return _isStanding; } }

	private void AnimEvent_PlayStepSound()
	{
		_stepAudio.Play();
	}

	private void AnimEvent_EndStandup()
	{
		// Set before the event is raised, so handlers already see isStanding as true.
		_isStanding = true;
		DALRITRO.Utilities.DelegateUtility.InvokeSafe(onEndStandup);
	}

	private void AnimEvent_OnLook()
	{

	}

	private void AnimEvent_ShakeOff()
	{
		_shakeOffAudio.Play();
	}
}
