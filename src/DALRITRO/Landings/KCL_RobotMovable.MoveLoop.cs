using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public abstract partial class KCL_RobotMovable
    {
        /// <summary>
        /// Walks back and forth forever between the current x and endX, a full pass taking
        /// duration, and turns the robot around at each end.
        /// </summary>
        void MoveLoop(float duration, float endX)
        {
            _loopTween = _transform
                .DOLocalMoveX(endX, duration)
                .SetEase(_loopMoveEase)
                .SetLoops(-1, LoopType.Yoyo)
                .OnStepComplete(() => _transform.FlipX());
        }
    }
}
