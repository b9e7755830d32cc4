/*
 * An animator state behaviour that, on entering its state, sets the IsEnding trigger on the same
 * animator and raises wheelTurnedOff. KCE_Pattern reacts by clearing its collected crystals.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_WheelTurnOff : StateMachineBehaviour
{
    private static readonly int kEndTriggerHash = Animator.StringToHash("IsEnding");

    public static event Action wheelTurnedOff;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        animator.SetTrigger(kEndTriggerHash);
        DelegateUtility.InvokeSafe(wheelTurnedOff);
    }
}
