/*
 * Stationary wait behaviour: faces right, snaps local X to _waitPoint and plays Idle, with no
 * tween to stop.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_RobotWait : KCL_RobotBase
    {
        readonly int kIdleStateHash = Animator.StringToHash("Idle");

        [SerializeField] Transform _waitPoint = null;

        public override void Init(Transform transform, Animator animator)
        {
            transform.FlipRight();
            transform.ReplaceLocalX(_waitPoint.localPosition.x);
            animator.Play(kIdleStateHash);
        }
    }
}
