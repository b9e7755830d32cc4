/*
 * Adds an arrival entrance for Chu: it is replaced at the arrival point, flipped, then triggered
 * into the car-pulling arrival animation.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_ChuManager : LND_ChuManager {

        [Header("RML")]
        [SerializeField] private Transform _arrivePoint = default;

        public void Arrive() {
            Replace(_arrivePoint);
            Flip();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarArrivalTrigger);
        }
    }
}
