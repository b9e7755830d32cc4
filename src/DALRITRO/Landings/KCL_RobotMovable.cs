/*
 * Back-and-forth patrol shared by moving robot behaviours: Init keeps the transform, Move places
 * the robot at a random point between two end points and tweens it to one end, then flips it and
 * hands off to MoveLoop. Stop kills both tweens.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{

    public abstract partial class KCL_RobotMovable : KCL_RobotBase
    {
        /// <summary>
        /// Start position as a fraction of the way from _leftPoint to _rightPoint.
        /// </summary>
        [SerializeField] FloatRange _initNormPositionRange = new FloatRange(0.2f, 0.8f);
        [SerializeField] Transform _leftPoint = null;
        [SerializeField] Transform _rightPoint = null;
        [SerializeField] Ease _initMoveEase = Ease.OutSine;
        [SerializeField] Ease _loopMoveEase = Ease.InOutSine;

        protected Transform _transform;
        Tween _initTween;
        Tween _loopTween;


        public override void Init(Transform transform, Animator animator)
        {
            _transform = transform;
        }

        public override void Stop()
        {
            KillTweens();
        }

        void KillTweens()
        {
            _initTween.KillSafe();
            _loopTween.KillSafe();
        }

        protected void Move(float duration)
        {
            // Killing first lets Move run again without an older tween still driving the
            // transform.
            KillTweens();

            var initNormPosition = _initNormPositionRange.Random();
            var leftX = _leftPoint.localPosition.x;
            var rightX = _rightPoint.localPosition.x;
            var initX = Mathf.Lerp(leftX, rightX, initNormPosition);
            _transform.ReplaceLocalX(initX);
            var initTime = 0f;
            var midX = 0f;
            var loopEndX = 0f;

            // Flip 50/50
            if (RandomUtility.trueOrFalse)
            {
                _transform.FlipLeft();
                midX = leftX;
                loopEndX = rightX;
                // Travel time is proportional to the distance to the chosen end: with duration 10
                // and fraction 0.3, heading left takes 3 s, heading right 7 s.
                initTime = Mathf.Lerp(0f, duration, initNormPosition);
            }
            else
            {
                _transform.FlipRight();
                midX = rightX;
                loopEndX = leftX;
                initTime = Mathf.Lerp(0f, duration, 1f - initNormPosition);
            }

            _initTween = _transform
                .DOLocalMoveX(midX, initTime)
                .SetEase(_initMoveEase)
                .OnComplete(() =>
                {
                    // At the end the robot turns around and loops toward the opposite end using
                    // the full duration.
                    _transform.FlipX();
                    MoveLoop(duration, loopEndX);
                });
        }
    }
}
