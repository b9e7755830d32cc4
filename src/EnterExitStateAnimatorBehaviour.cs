using System;
using UnityEngine;

/// <summary>
/// Calls back when its animator state is entered and exited. Several can sit on one animator;
/// behaviourName tells them apart. It does nothing until Init.
/// </summary>
public class EnterExitStateAnimatorBehaviour : StateMachineBehaviour
{
	[SerializeField]
	private string _behaviourName;

	private Action _onEnter;
	private Action _onExit;

	public string behaviourName
	{
		get { return this._behaviourName; }
	}

	/// <summary>
	/// Either callback may be null.
	/// </summary>
	public void Init(Action onEnter, Action onExit)
	{
		this._onEnter = onEnter;
		this._onExit = onExit;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (null != this._onEnter)
		{
			this._onEnter();
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (null != this._onExit)
		{
			this._onExit();
		}
	}
}
