/*
 * Handlers AnimEvent_Step and AnimEvent_Bells each pick a random clip from their container and
 * play it on their own AudioSource, so a step never cuts off a bell.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class DeerDecorationAnimationEventController : MonoBehaviour 
{
	[SerializeField]
	private AudioSource                _stepsAudio;

	[SerializeField]
	private RandomAudioClipContainer   _steps;



	[SerializeField]
	private AudioSource                _bellsAudio;

	[SerializeField]
	private RandomAudioClipContainer   _bells;



	void AnimEvent_Step()
	{
		this._stepsAudio.clip = this._steps.randomClip;
		this._stepsAudio.Play();
	}



	void AnimEvent_Bells()
	{
		this._bellsAudio.clip = this._bells.randomClip;
		this._bellsAudio.Play();
	}
}
