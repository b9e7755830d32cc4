/*
 * Stationary charge behaviour: faces right, snaps local X to _chargePoint and plays Charge; it
 * keeps the empty Stop since no tween runs.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_RobotCharge : KCL_RobotBase
    {
        readonly int kChargeStateHash = Animator.StringToHash("Charge");

        [SerializeField] Transform _chargePoint = null;

        public override void Init(Transform transform, Animator animator)
        {
            transform.FlipRight();
            transform.ReplaceLocalX(_chargePoint.localPosition.x);
            animator.Play(kChargeStateHash);
        }
    }
}
