/*
 * Counts each entry into the idle animator state and, after a random number of entries, fires one
 * random extra trigger from kTriggerHashes, then starts counting again.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class DDL_RaimondIdleSMB : StateMachineBehaviour
    {
        private readonly int[] kTriggerHashes = new[]
        {
            Animator.StringToHash("IsMouthing"),
            Animator.StringToHash("IsTailing")
        };


        [SerializeField] private IntRange _loopDelayRange = new IntRange(150, 250);

        private int _loops = -1;
        private int _currentLoop = 0;


        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // When _loops is -1, the entry draws a target from _loopDelayRange. With a target of
            // 150, the entry that finds _currentLoop at 150 is the 151st after the draw; it fires
            // the trigger and resets both counters.
            if (_loops == -1)
            {
                _loops = _loopDelayRange.Random(true);
            }
            else if (_currentLoop++ == _loops)
            {
                _loops = -1;
                _currentLoop = 0;

                var trigger = IListUtility.Random(kTriggerHashes);
                animator.SetTrigger(trigger);
            }
        }
    }
}
