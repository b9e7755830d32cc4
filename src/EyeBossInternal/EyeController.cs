/*
 * Three Animator state behaviours that pass state changes on to callbacks given through Init. One
 * sends its inspector damage value when its state is entered. One signals that a look-at-target
 * state was reached. One reports true when a looking state is entered and false when it is left.
 */
namespace EyeBossInternal
{
	using System;
	using DALRITRO.Utilities;
	using UnityEngine;

	public class EyeDamageAnimatorBehaviour : StateMachineBehaviour
	{
		[SerializeField]
		private int _damage;

		private Action<int> _onDamage;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onDamage.InvokeSafe(_damage);
		}

		public void Init(Action<int> onDamage)
		{
			_onDamage = onDamage;
		}
	}

	public class EyeLookAtTargetAnimatorBehaviour : StateMachineBehaviour
	{
		private Action _onLookAtTarget;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onLookAtTarget.InvokeSafe();
		}

		public void Init(Action onLookAtTarget)
		{
			_onLookAtTarget = onLookAtTarget;
		}
	}

	public class EyeLookingAnimatorBehaviour : StateMachineBehaviour
	{
		private Action<bool> _onLooking;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onLooking.InvokeSafe(true);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			_onLooking.InvokeSafe(false);
		}

		public void Init(Action<bool> onLooking)
		{
			_onLooking = onLooking;
		}
	}
}
