/*
 * Lets a state repeat for a random 2 to 9 seconds' worth of loops and then plays the Raimond head
 * idle state.
 */
using UnityEngine;

public class SWE_RaimondHeadAnimSMB : StateMachineBehaviour
{
    private static readonly int kPlayHeadIdleStateHash = Animator.StringToHash("raimond_play_head_idle");

    private float _loops;


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float anim = Random.Range(2f, 9f);
        // For example, 6 seconds over a 2-second clip gives 3, so the switch comes once
        // normalizedTime passes 3 loops.
        _loops = anim / stateInfo.length;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_loops < stateInfo.normalizedTime)
        {
            animator.Play(kPlayHeadIdleStateHash);
        }
    }
}
