/*
 * Calls the callback passed to Init each time its animator state exits.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class FoxRacePetDisappearStateAnimatorBehaviour : StateMachineBehaviour
{
	private Action _onReady;

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_onReady.InvokeSafe();
	}
	
	public void Init(Action onReady)
	{
		_onReady = onReady;
	}
}
