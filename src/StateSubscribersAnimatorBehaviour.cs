using UnityEngine;

/// <summary>
/// Tells the components beside its animator that watch its state (IAnimatorStateEnterSubscriber,
/// IAnimatorStateExitSubscriber) of the state's enter and exit.
/// </summary>
public class StateSubscribersAnimatorBehaviour : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		foreach (IAnimatorStateEnterSubscriber subscriber in animator.GetComponents<IAnimatorStateEnterSubscriber>())
		{
			subscriber.OnStateEnter(animator, stateInfo, layerIndex);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		foreach (IAnimatorStateExitSubscriber subscriber in animator.GetComponents<IAnimatorStateExitSubscriber>())
		{
			subscriber.OnStateExit(animator, stateInfo, layerIndex);
		}
	}
}
