namespace EyeBossInternal
{
	using System;
	using DALRITRO.Utilities;
	using UnityEngine;

	/// <summary>
	/// Reports the start of a beam shot on entering its animator state and the end on leaving it.
	/// </summary>
	public class EyeBeamShotAnimatorBehaviour : StateMachineBehaviour
	{
		private Action _onShotStart;
		private Action _onShotEnd;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onShotStart.InvokeSafe();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onShotEnd.InvokeSafe();
		}

		public void Init(Action onShotStart, Action onShotEnd)
		{
			_onShotStart = onShotStart;
			_onShotEnd = onShotEnd;
		}
	}
}
