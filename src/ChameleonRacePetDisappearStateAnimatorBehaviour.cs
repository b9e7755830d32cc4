/*
 * Reports both ends of its animator state: the start callback on entering and the ready callback
 * on exiting, as set by Init.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class ChameleonRacePetDisappearStateAnimatorBehaviour : StateMachineBehaviour
{
	private Action _onStart;
	private Action _onReady;
	
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_onStart.InvokeSafe();
	}
	
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_onReady.InvokeSafe();
	}

	public void Init(Action onStart, Action onReady)
	{
		_onStart = onStart;
		_onReady = onReady;
	}
}
