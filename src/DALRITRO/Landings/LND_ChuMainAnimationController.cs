/*
 * Receives animation events that the animator calls by method name and forwards them. The step
 * event plays a sound; the pull-end, look and turn-idle events raise C# events that LND_ChuManager
 * listens to.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_ChuMainAnimationController : MonoBehaviour
	{
		public event Action onRegularPullAnimEnd;

		public event Action onArrivalPullAnimEnd;

		public event Action onReadyToTalk;

		[SerializeField]
		private BaseAudioClipPlayer _stepsPlayer;

		private void AnimEvent_PlayStepSound()
		{
			_stepsPlayer.Play();
		}

		private void AnimEvent_OnArrivalPullEnd()
		{
			onArrivalPullAnimEnd.InvokeSafe();
		}

		private void AnimEvent_OnRegularPullEnd()
		{
			onRegularPullAnimEnd.InvokeSafe();
		}

		/// <summary>
		/// Both the look event and the turn-idle event signal that the character is ready to talk.
		/// </summary>
		private void AnimEvent_OnLook()
		{
			onReadyToTalk.InvokeSafe();
		}

		private void AnimEvent_OnTurnIdle()
		{
			onReadyToTalk.InvokeSafe();
		}
	}
}
