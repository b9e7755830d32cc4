/*
 * Moves the spark spirit in straight, linear tweens between scene points at a constant
 * _straightSpeed. After each arrival it hovers on an infinity-shaped path run by
 * InfinityTrajectoryMoveHelper. The hover speed is read from _adaptingInfinitySpeed, which a tween
 * eases from the straight speed to _infinitySpeed so the motion has no jump. MoveToAppearPoint
 * must be called first, because it creates the helper and caches _transform, which MoveToTomb and
 * MoveToDisappearPoint use. Each new leg stops the hover and its speed tween before moving.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using DALRITRO.Utilities.DependentSingleton;
using System;
using UnityEngine;

namespace DALRITRO.Landings {
    public class DDL_Spoloh : MonoBehaviour {
        [SerializeField] private Vector2 _infinityScale = new Vector2(0.2f, 0.2f);
        [SerializeField] private float _adaptInfinityDuration = 1.5f;
        [SerializeField] private float _infinitySpeed = 0.3f;
        [SerializeField] private float _straightSpeed = 0.4f;
        /// <summary>
        /// Start phases of the infinity path at the appear point and at the tomb, as fractions in
        /// the normalized range.
        /// </summary>
        [SerializeField, NormalizedRange] private float _appearInitInfinityPhase;
        [SerializeField, NormalizedRange] private float _tombInitInfinityPhase;
        [SerializeField] private PhraseAwait _phraseAwait;
        [SerializeField] private AudioSource _sparksSource;
        [SerializeField] private Transform _appearPoint;
        [SerializeField] private Transform _disappearPoint;
        [SerializeField] private Transform _tombPoint;

        private float _adaptingInfinitySpeed;
        private Transform _transform;
        private InfinityTrajectoryMoveHelper _moveHelper;
        private Tween _adaptTween;
        
        private void CreateMoveHelper() {
            _moveHelper = new InfinityTrajectoryMoveHelper();
        }

        /// <summary>
        /// Starts from the straight speed so the hover continues at the speed of arrival. It then
        /// tweens to _infinitySpeed over _adaptInfinityDuration, while the getSpeed lambda reads
        /// the current value.
        /// </summary>
        private void AdaptInfinitySpeed() {
            _adaptingInfinitySpeed = _straightSpeed;

            _adaptTween = DOTween.To(
                getter: () => _adaptingInfinitySpeed,
                setter: x => _adaptingInfinitySpeed = x,
                endValue: _infinitySpeed,
                duration: _adaptInfinityDuration
            );
        }

        private void StopInfinity() {
            _adaptTween.KillSafe();

            // The helper exists only after MoveToAppearPoint, so this check covers a stop before
            // that.
            if (null != _moveHelper) {
                _moveHelper.Stop();
            }
        }

        public void MoveToAppearPoint(Action onComplete) {
            CreateMoveHelper();

            _transform = transform;
            gameObject.SetActive(true);
            _sparksSource.Play();

            var pointPos = _appearPoint.localPosition;
            var meFirstPos = _transform.localPosition;
            // The duration is distance divided by speed, which keeps the same speed on every leg.
            // For example, 2 units at 0.4 per second takes 5 s.
            var distance = (pointPos - meFirstPos).magnitude;
            var duration = distance / _straightSpeed;

            // The hover starts before the caller's callback runs, so the dialogue begins with
            // Spoloh already hovering.
            _transform.DOLocalMove(pointPos, duration).OnComplete(() => {
                OnMoveToAppearPointComplete();
                onComplete.InvokeSafe();
            }).SetEase(Ease.Linear);
        }

        private void OnMoveToAppearPointComplete() {
            AdaptInfinitySpeed();

            _moveHelper.Move(
                mb: this,
                trans: _transform,
                xScale: _infinityScale.x,
                yScale: _infinityScale.y,
                phase: _appearInitInfinityPhase,
                getSpeed: () => _adaptingInfinitySpeed
            );
        }

        [BitStrap.Button]
        public void MoveToTomb() {
            StopInfinity();

            var tombPointPos = _tombPoint.localPosition;
            var meSecondPos = _transform.localPosition;
            var distance = (tombPointPos - meSecondPos).magnitude;
            var duration = distance / _straightSpeed;

            _transform.DOLocalMove(tombPointPos, duration).OnComplete(OnMoveToTombComplete).SetEase(Ease.Linear);
        }

        private void OnMoveToTombComplete() {
            AdaptInfinitySpeed();

            _moveHelper.Move(
                mb: this,
                trans: _transform,
                xScale: _infinityScale.x,
                yScale: _infinityScale.y,
                phase: _tombInitInfinityPhase,
                getSpeed: () => _adaptingInfinitySpeed
            );

            // Signals the awaiting phrase once Spoloh has reached the tomb.
            _phraseAwait.MarkAsReady();
        }

        public void MoveToDisappearPoint() {
            StopInfinity();

            var disappearPointPos = _disappearPoint.localPosition;
            var spolohCurPos = _transform.localPosition;
            var distance = (disappearPointPos - spolohCurPos).magnitude;
            var duration = distance / _straightSpeed;

            _transform
                .DOLocalMove(disappearPointPos, duration)
                .OnComplete(OnMoveToDisappearPointComplete)
                .SetEase(Ease.Linear);
        }

        /// <summary>
        /// Hides Spoloh and stops the sparks sound only after the exit move finishes.
        /// </summary>
        private void OnMoveToDisappearPointComplete() {
            gameObject.SetActive(false);
            _sparksSource.Stop();
        }
    }
}
