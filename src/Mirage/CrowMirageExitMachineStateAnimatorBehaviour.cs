/*
 * Animator state behaviour that invokes a stored callback each time the animator exits the state
 * it is attached to. Init supplies the callback, and before that an exit does nothing.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Mirage {

    namespace CrowInternal {

        public class CrowMirageExitMachineStateAnimatorBehaviour : StateMachineBehaviour {
            System.Action _onEnd = null;

            public override void OnStateExit ( Animator animator, AnimatorStateInfo stateInfo, int layerIndex ) {
                DelegateUtility.InvokeSafe ( _onEnd );
            }

            public void Init ( System.Action onEnd ) {
                _onEnd = onEnd;
            }
        }
    }
}
