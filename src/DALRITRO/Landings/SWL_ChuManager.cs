/*
 * Drives the Chu character's two arrival entrances on the SW landing. ArrivePull places Chu at the
 * pull end point, flips him and fires the car-pulling animation. ArriveWalk starts at the pull
 * start point and tweens the root along x to the end point at _walkSpeed. It then idles, turns,
 * faces left and, after two delays, raises onArrivalWalkEnd. SWL_Manager listens to that event to
 * start the arrival dialogue.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_ChuManager : LND_ChuManager
    {
        [Header("SWL")]
        [SerializeField] private float _turnDelay = 0.2f;
        [SerializeField] private float _endDelay = 0.5f;
        [SerializeField] private Transform _arrivePullStartPoint;
        [SerializeField] private Transform _arrivePullEndPoint;

        public event System.Action onArrivalWalkEnd;

        public void ArrivePull()
        {
            Replace(_arrivePullEndPoint);

            Flip();

            _animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarArrivalTrigger);
        }

        public void ArriveWalk()
        {
            Replace(_arrivePullStartPoint);

            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, true);

            float begin = _movableRoot.localPosition.x;
            float end = _arrivePullEndPoint.localPosition.x;

            // The duration is derived from distance so the walk speed stays constant. For example,
            // start x 2, end x 8 and _walkSpeed 3 give a gap of 6 and a duration of 2 seconds.
            float gap = Mathf.Abs(end - begin);
            float duration = gap / _walkSpeed;

            // A linear ease keeps the movement in step with the walking animation, which runs at a
            // steady speed.
            _movableRoot.DOLocalMoveX(end, duration).SetEase(Ease.Linear).OnComplete(OnArriveWalkComplete);
        }

        private void OnArriveWalkComplete()
        {
            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
            _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
            StartCoroutine(TurnCoroutine());
        }

        private System.Collections.IEnumerator TurnCoroutine()
        {
            _animator.SetTrigger(LND_ChuAnimatorHash.IsTurningMainTrigger);

            yield return new WaitForSeconds(_turnDelay);

            _movableRoot.FlipLeft();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingMainTrigger);

            yield return new WaitForSeconds(_endDelay);

            // onArrivalWalkEnd fires only after the whole walk, turn and look sequence has
            // finished.
            onArrivalWalkEnd.InvokeSafe();
        }
    }
}
