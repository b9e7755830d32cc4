/*
 * Kele variant that runs the base positioning and animator trigger, then calls FlipLeft on its
 * transform.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_KeleIdleCutSceneLeft : KCL_KeleBase
    {
        public override void Init(Animator animator)
        {
            base.Init(animator);
            transform.FlipLeft();
        }
    }
}
