/*
 * On state entry, replaces the Randomizer integer with RandomUtility.RandomExcept called with 0, 3
 * and the current value.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_RaimondHeadSMB : StateMachineBehaviour
{
    private static readonly int kRandomizerIntHash = Animator.StringToHash("Randomizer");


    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        int currRand = animator.GetInteger(kRandomizerIntHash);
        animator.SetInteger(kRandomizerIntHash, RandomUtility.RandomExcept(0, 3, currRand));
    }
}
