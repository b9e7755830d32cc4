/*
 * Idle behaviour: plays the Idle state and patrols between the movable end points with a 10-second
 * default duration.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_RobotIdle : KCL_RobotMovable
    {
        readonly int kIdleStateHash = Animator.StringToHash("Idle");

        [SerializeField] float _moveDuration = 10f;

        public override void Init(Transform transform, Animator animator)
        {
            base.Init(transform, animator);
            animator.Play(kIdleStateHash);
            Move(_moveDuration);
        }
    }
}
