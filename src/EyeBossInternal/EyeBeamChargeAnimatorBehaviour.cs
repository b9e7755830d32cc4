namespace EyeBossInternal
{
	using System;
	using DALRITRO.Utilities;
	using UnityEngine;

	/// <summary>
	/// Reports the beam charge when its animator state is entered.
	/// </summary>
	public class EyeBeamChargeAnimatorBehaviour : StateMachineBehaviour
	{
		private Action _onCharge;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onCharge.InvokeSafe();
		}

		public void Init(Action onCharge)
		{
			_onCharge = onCharge;
		}
	}
}
