/*
 * Animator state behaviour that calls the callback passed to Init when the animator leaves the
 * state it is attached to.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    public class CrowBlueAttackReadyStateAnimatorBehaviour : StateMachineBehaviour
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
