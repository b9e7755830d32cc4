/*
 * Places Chu at the arrive point, flips it and triggers the car-pulling arrival animation.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_ChuManager : LND_ChuManager
    {
        [Header("STL")]
        [SerializeField] Transform _arrivePoint = default;

        public void Arrive()
        {
            Replace(_arrivePoint);
            Flip();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarArrivalTrigger);
        }
    }
}
