using UnityEngine;

/// <summary>
/// Told when an animator state it watches is entered.
/// </summary>
public interface IAnimatorStateEnterSubscriber
{
	void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
}
