/*
 * A sitting Yeti pose whose idle loop fires one of three animator triggers, picked at random on
 * each tick.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_YetiSit : SWL_YetiBase
    {
        private readonly int[] kSitTriggers = new int[]
        {
            Animator.StringToHash("IsBlinking"),
            Animator.StringToHash("IsScratching"),
            Animator.StringToHash("IsDrinking")
        };

        protected override int randomTrigger { get { return kSitTriggers.Random(); } }
    }
}
