/*
 * An animator state behaviour that raises onWireCut with its inspector-set wire index on state
 * entry. KCE_Spoloh reacts by flying back to its waiting zone, regardless of the index.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_WireCut : StateMachineBehaviour
{
    public static event Action<int> onWireCut;

    [SerializeField]
    private int _wireIndex;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        DelegateUtility.InvokeSafe(onWireCut, _wireIndex);
    }
}
