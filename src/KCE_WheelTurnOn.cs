/*
 * An animator state behaviour that raises the static wheelTurnedOn event whenever its state is
 * entered.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_WheelTurnOn : StateMachineBehaviour
{
    public static event Action wheelTurnedOn;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        DelegateUtility.InvokeSafe(wheelTurnedOn);
    }
}
