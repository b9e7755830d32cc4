/*
 * On entering its animator state, sets the bool parameter named _boolParamName to _boolValue; the
 * name is hashed once when the behaviour is enabled.
 */
using UnityEngine;

public class GFB_EnterMachineStateAnimatorBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private string  _boolParamName;

    [SerializeField]
    private bool    _boolValue;

    private int     _boolParamHash;

    private void OnEnable()
    {
        _boolParamHash = Animator.StringToHash(_boolParamName);
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(_boolParamHash, _boolValue);
    }
}
