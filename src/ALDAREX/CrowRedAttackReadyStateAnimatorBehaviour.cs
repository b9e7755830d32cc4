/*
 * Animator state behaviour that calls the callback passed to Init when its state is exited;
 * CrowBeamAttack uses it to mark the beam ready.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    public class CrowRedAttackReadyStateAnimatorBehaviour : StateMachineBehaviour
    {
        private Action _onReady;

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _onReady.InvokeSafe();
        }

        public void Init(Action onReady)
        {
            _onReady = onReady;
        }
    }
}
