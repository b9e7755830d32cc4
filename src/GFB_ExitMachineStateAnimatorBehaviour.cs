/*
 * On leaving its animator state, sets the bool parameter named _boolParamName to _boolValue; the
 * name is hashed once on enable.
 */
using UnityEngine;

public class GFB_ExitMachineStateAnimatorBehaviour : StateMachineBehaviour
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

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool(_boolParamHash, _boolValue);
    }
}
