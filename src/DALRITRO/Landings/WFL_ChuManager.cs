/*
 * Moves the Chu character on the landing. Arrive snaps it to the arrival point, flips it and fires
 * the pull-car arrival animation. WalkToOwl flips it, idles for a set delay, then tweens it
 * horizontally to the talk point with DOTween. When the tween completes, the animator switches to
 * a looking-idle and the walk PhraseAwait is marked ready.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_ChuManager : LND_ChuManager
    {
        [SerializeField]
        Ease _walkEase = Ease.Linear;

        [Header("WFL")]
        [SerializeField]
        FloatVariable _idleToWalkDelay;

        [SerializeField]
        PhraseAwait _walkAwait;

        [SerializeField]
        Transform _arrivePoint;

        public void Arrive()
        {
            Replace(_arrivePoint);
            Flip();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsPullingCarArrivalTrigger);
        }

        public void WalkToOwl()
        {
            // Returns at once; the walk runs over later frames in a coroutine on this component.
            StartCoroutine(WalkToOwlCoroutine());
        }

        IEnumerator WalkToOwlCoroutine()
        {
            Flip();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
            yield return new WaitForSeconds(_idleToWalkDelay);

            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, true);

            var startPos = _movableRoot.localPosition.x;
            var endPos = _talkPoint.localPosition.x;

            // Duration is distance over speed, which keeps the pace constant. For example, going
            // from x = 2 to x = -4 at speed 3 takes |-6| / 3 = 2 seconds.
            var terminater = endPos - startPos;
            var moveSpeed = _walkSpeed.value;
            var duration = Mathf.Abs(terminater) / moveSpeed;

            // Only the local X is tweened, so Y and Z stay where they were.
            _movableRoot.DOLocalMoveX(endPos, duration)
                        .SetEase(_walkEase)
                        .OnComplete(OnWalkToOwlComplete);
        }

        void OnWalkToOwlComplete()
        {
            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
            _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
            _walkAwait.MarkAsReady();
        }
    }
}
