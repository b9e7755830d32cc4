/*
 * Animator state behaviour that calls the callback passed to Init as soon as the animator enters
 * the state it is attached to.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace ALDAREX
{
    public class CrowDefeatReadyStateAnimatorBehaviour : StateMachineBehaviour
    {
        private Action _onReady;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _onReady.InvokeSafe();
        }

        public void Init(Action onReady)
        {
            _onReady = onReady;
        }
    }
}
