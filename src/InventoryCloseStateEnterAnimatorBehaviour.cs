/*
 * Animator state behaviour that calls the callback set through Init each time its state is
 * entered.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using DALRITRO.Utilities;

public class InventoryCloseStateEnterAnimatorBehaviour : StateMachineBehaviour
{
	private Action _onEnter;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		DelegateUtility.InvokeSafe(_onEnter);
	}

	public void Init(Action onEnter)
	{
		_onEnter = onEnter;
	}
}
