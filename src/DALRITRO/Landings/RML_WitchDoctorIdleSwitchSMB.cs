/*
 * Counts entries into an animator idle state and, after a random number of loops, fires either the
 * blink trigger or the switch trigger.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_WitchDoctorIdleSwitchSMB : StateMachineBehaviour
    {
        private readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");
        private readonly int kIsSwitchingTriggerHash = Animator.StringToHash("IsSwitching");
        [SerializeField] private IntRange _loopDelayRange = new IntRange(70, 150);
        [SerializeField, NormalizedRange] private float _blinkProbability = 0.5f;
        private int _loops = -1;
        private int _currentLoop;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // -1 means no loop target yet, so the first entry only draws one. The counter is
            // compared before it increments, so with a draw of 100 the trigger fires 101 entries
            // after the drawing one, and then the cycle restarts.
            if (_loops == -1)
            {
                _loops = _loopDelayRange.Random(true);
            }
            else if (_currentLoop++ == _loops)
            {
                _loops = -1;
                _currentLoop = 0;
                TriggerNextState(animator);
            }
        }

        private void TriggerNextState(Animator animator)
        {
            var isBlinking = RandomUtility.GetLucky(_blinkProbability);
            animator.SetTrigger(isBlinking ? kIsBlinkingTriggerHash : kIsSwitchingTriggerHash);
        }
    }
}
