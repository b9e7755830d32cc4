/*
 * An animator state behaviour that marks the wheel as moving. Entering its state raises
 * wheelMoveStarted, which KCE_Power uses to play the wheel sounds, and sets the static isMoving
 * flag. Exiting the state clears the flag.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_WheelMove : StateMachineBehaviour
{
    public static event Action wheelMoveStarted;

    public static bool isMoving
    { get; private set; }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // The event is raised before isMoving is set, so handlers running inside it still see
        // false.
        DelegateUtility.InvokeSafe(wheelMoveStarted);
        isMoving = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        isMoving = false;
    }
}
