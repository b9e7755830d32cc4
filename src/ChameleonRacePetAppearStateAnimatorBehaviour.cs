/*
 * Calls the callback passed to Init each time the animator leaves the state this behaviour is
 * attached to.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class ChameleonRacePetAppearStateAnimatorBehaviour : StateMachineBehaviour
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
