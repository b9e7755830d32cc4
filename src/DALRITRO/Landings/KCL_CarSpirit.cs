/*
 * Moves a floating spirit between two points at constant speed and makes it bob once it arrives.
 * Each move kills the running bob tween, shows the target, tweens its local position, and on
 * completion starts a new bob. Reaching the first point marks a phrase await as ready, while
 * reaching the repair box raises onRepairBoxReached. Disable stops the bobbing, marks the await
 * ready and hides the target.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;
using System;

namespace DALRITRO.Landings
{
    public class KCL_CarSpirit : MonoBehaviour
    {
        [SerializeField]
        private PhraseAwaitTrigger _phraseAwait;
        [SerializeField]
        private float _speed = 0.3f;
        [SerializeField]
        private Transform _target;
        [SerializeField]
        private Transform _chuPoint;
        [SerializeField]
        private Transform _repairBoxPoint;
        [SerializeField]
        private float _verticalMoveDuration = 2f;
        [SerializeField]
        private float _verticalMoveShiftY = 0.05f;
        [SerializeField]
        private Ease _verticalMoveEase = Ease.InOutSine;
        
        private Tween _upDownTween;

        public event Action onRepairBoxReached;

        public void Disable()
        {
            _upDownTween.KillSafe(false);

            _phraseAwait.MarkAsReady();
            _target.gameObject.SetActive(false);
        }

        public void MoveToChu()
        {
            _upDownTween.KillSafe(false);
            _target.gameObject.SetActive(true);

            var startPos = _target.localPosition;
            var endPos = _chuPoint.localPosition;
            // Duration is distance over speed, so the spirit always travels at the same rate; for
            // example, 0.6 units at the default 0.3 takes 2 seconds.
            var duration = Vector3.Distance(startPos, endPos) / _speed;

            _target.DOLocalMove(endPos, duration).OnComplete(() => 
            {
                MoveUpDown();
                _phraseAwait.MarkAsReady();
            });
        }

        public void MoveToRepairBox()
        {
            _upDownTween.KillSafe(false);
            _target.gameObject.SetActive(true);

            var startPos = _target.localPosition;
            var endPos = _repairBoxPoint.localPosition;
            var duration = Vector3.Distance(startPos, endPos) / _speed;

            _target.DOLocalMove(endPos, duration).OnComplete(() => 
            {
                MoveUpDown();
                onRepairBoxReached.InvokeSafe();
            });
        }

        private void MoveUpDown()
        {
            // The bob starts from wherever the move ended, so the offset is relative to the
            // arrival point.
            var endPos = _target.localPosition;
            endPos.y += _verticalMoveShiftY;

            // The bob loops forever, going up by _verticalMoveShiftY and back down with each leg
            // lasting _verticalMoveDuration. It runs until a later KillSafe in Disable or the next
            // move stops it.
            _upDownTween = _target.DOLocalMove(endPos, _verticalMoveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(_verticalMoveEase);
        }
    }
}
