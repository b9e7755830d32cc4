/*
 * Drives the Chu character's scripted walks on the landing: an arrival walk from a start point to
 * an end point, and a later walk to the kettle. Both walks set the walking animator flag and tween
 * only the local X of the movable root at walk speed with linear easing. Each then clears the flag
 * and fires the looking-idle trigger. The arrival raises onArrivalWalkEnd, while the kettle walk
 * marks its phrase await ready.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;
using System;

namespace DALRITRO.Landings
{
    public class KCL_ChuManager : LND_ChuManager
    {
        [Header("KCL")]
        [SerializeField]
        private FloatVariable _idleToWalkDelay;
        [SerializeField]
        private PhraseAwaitTrigger _walkToKettleAwait;
        [SerializeField]
        private Transform _arriveStartPoint;
        [SerializeField]
        private Transform _arriveEndPoint;
        [SerializeField]
        private Transform _kettlePoint;
        [SerializeField]
        private ParticleSystem _sauceParticles;

        public event Action onArrivalWalkEnd;

        public void Arrive()
        {
            // The start X is read after Replace, so the duration is measured from the position
            // Replace leaves.
            Replace(_arriveStartPoint);
            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, true);

            var startX = _movableRoot.localPosition.x;
            var endX = _arriveEndPoint.localPosition.x;
            // Time is X distance over walk speed, which keeps the pace constant whatever the
            // distance; for example, 3 units at 1.5 per second takes 2 seconds.
            var duration = Mathf.Abs(endX - startX) / (float)(FloatVariable)_walkSpeed;

            _movableRoot.DOLocalMoveX(endX, duration).SetEase(Ease.Linear).OnComplete(OnArriveWalkComplete);
        }

        private void OnArriveWalkComplete()
        {
            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
            _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
            onArrivalWalkEnd.InvokeSafe();
        }

        public void MoveToKettle()
        {
            StartCoroutine(MoveToKettleCoroutine());
        }

        /// <summary>
        /// The kettle walk first flips the character and plays the idle trigger, then waits before
        /// walking, so the idle shows before the walk begins.
        /// </summary>
        private IEnumerator MoveToKettleCoroutine()
        {
            Flip();
            _animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);

            // _idleToWalkDelay is read as seconds of game time.
            yield return new WaitForSeconds((float)_idleToWalkDelay);

            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, true);

            var startX = _movableRoot.localPosition.x;
            var endX = _kettlePoint.localPosition.x;
            // Same constant-pace timing as the arrival walk, measured from wherever the character
            // stands after the delay.
            var duration = Mathf.Abs(endX - startX) / (float)(FloatVariable)_walkSpeed;

            _movableRoot.DOLocalMoveX(endX, duration).SetEase(Ease.Linear).OnComplete(OnMoveToKettleComplete);
        }
        
        private void OnMoveToKettleComplete()
        {
            _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool, false);
            _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
            _walkToKettleAwait.MarkAsReady();
        }

        public void PlaySauceParticles()
        {
            // Passing false starts only this particle system and leaves any child systems alone.
            _sauceParticles.Play(false);
        }
    }
}
