/*
 * A standing Yeti pose whose idle loop always fires the blinking trigger.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class SWL_YetiStay : SWL_YetiBase
    {
        private readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking");

        protected override int randomTrigger { get { return kIsBlinkingTriggerHash; } }
    }
}
