/*
 * An animator state behaviour that calls the callback given to Init when the animator leaves its
 * state.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
	public class BroStandUpReadyStateMachineBehaviour : StateMachineBehaviour
	{
		private System.Action _onReady;

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onReady.InvokeSafe();
		}

		public void Init(System.Action onReady)
		{
			_onReady = onReady;
		}
	}
}
