/*
 * An animator state behaviour that reports a move state to callbacks given through Init. On entry
 * it passes the float parameter named by _timeParamName together with the state's effective speed,
 * and on exit it passes only the speed.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

public class GFB_DipperMoveAnimatorBehaviour : StateMachineBehaviour
{
    [SerializeField]
    private string      _timeParamName;
    private int         _timeParamNameHash;

    private Action<float, float>    _onMoveStart;
    private Action<float>           _onMoveEnd;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float moveTime = animator.GetFloat(_timeParamNameHash);
        // Effective speed is the state speed times its multiplier, e.g. 1.5 × 2 gives 3.
        float speed = stateInfo.speed * stateInfo.speedMultiplier;

        _onMoveStart.InvokeSafe(moveTime, speed);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float speed = stateInfo.speed * stateInfo.speedMultiplier;

        _onMoveEnd.InvokeSafe(speed);
    }

    public void Init
    (
        Action<float, float>    onMoveStart = null, 
        Action<float>           onMoveEnd   = null
    )
    {
        _onMoveStart = onMoveStart;
        _onMoveEnd = onMoveEnd;
        // The hash is computed only here, so Init must run before the state is first entered.
        _timeParamNameHash = Animator.StringToHash(_timeParamName);
    }
}
