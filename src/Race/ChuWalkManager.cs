/*
 * A walk manager that adds two animator commands: a one-shot turn-away trigger and a walking flag,
 * which this class only ever sets to true.
 */
using UnityEngine;

namespace Race
{
    public class ChuWalkManager : RaceWalkManager
    {
        /// <summary>
        /// The hashes are computed once and shared by all instances.
        /// </summary>
        private static int kTurnAwayTriggerHash = Animator.StringToHash("TurnAway");

        private static int kIsWalkingBoolHash = Animator.StringToHash("IsWalking");

        public void TurnAway()
        {
            _animator.SetTrigger(kTurnAwayTriggerHash);
        }

        public void WalkAway()
        {
            _animator.SetBool(kIsWalkingBoolHash, true);
        }
    }
}
