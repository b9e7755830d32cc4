namespace EyeBossInternal
{
	using System;
	using DALRITRO.Utilities;
	using UnityEngine;

	/// <summary>
	/// Reports the eye's damage state, on which rolling stones are sent in, when it is entered.
	/// </summary>
	public class EyeStonesAnimatorBehaviour : StateMachineBehaviour
	{
		private Action _onDamage;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onDamage.InvokeSafe();
		}

		public void Init(Action onDamage)
		{
			_onDamage = onDamage;
		}
	}
}
