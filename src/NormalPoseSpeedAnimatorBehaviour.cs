/*
 * Animator state behaviour that sets a named float parameter to 1 each time its state is entered.
 * The parameter's hash is computed when the behaviour is enabled.
 */
using UnityEngine;

public class NormalPoseSpeedAnimatorBehaviour : StateMachineBehaviour
{
    private const float kNormalSpeed = 1f;

    [SerializeField] private string _speedParamName = null;
    private int _speedParamHash;

    private void OnEnable()
    {
        _speedParamHash = Animator.StringToHash(_speedParamName);
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        animator.SetFloat(_speedParamHash, kNormalSpeed);
    }
}
