using UnityEngine;

/// <summary>
/// Told when an animator state it watches is left.
/// </summary>
public interface IAnimatorStateExitSubscriber
{
	void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
}
