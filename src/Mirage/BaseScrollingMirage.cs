/*
 * Base for mirages that scroll across the screen and count as finished once a marker passes a
 * viewport bound. Spawn starts a coroutine that checks the marker each frame, and Stop cancels it.
 * The nested wait handle keeps waiting until that coroutine has flagged completion.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Mirage
{
    public abstract class BaseScrollingMirage : BaseMirage
    {
        protected const float kScreenLeft = 0f;
        protected const float kScreenRight = 1f;
        protected const float kScreenMiddle = 0.5f;

        [SerializeField]
        protected Transform _completionMarker;

        protected Coroutine _completionCheckCoroutine;
        protected float _completionPointX;
        protected bool _isComplete;

        /// <summary>
        /// Viewport x the marker must fall below; the default 0 is the screen's left edge.
        /// </summary>
        protected virtual float completionMarkerTarget => kScreenLeft;

        protected override BaseWait CreateWait() 
            => new Wait(this);

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);

            _completionCheckCoroutine = StartCoroutine(CheckCompletion());
        }

        public override void Stop()
        {
            base.Stop();
            CoroutineUtility.StopCoroutineSafe(this, ref _completionCheckCoroutine);
        }

        private IEnumerator CheckCompletion()
        {
            // Reset on every spawn so the wait handle blocks again when the instance is reused.
            _isComplete = false;

            float completionTarget = completionMarkerTarget;

            while (true)
            {
                Vector3 worldMarkerPos = _completionMarker.position;
                Vector3 viewportPos = _anchors.GetViewportPoint(worldMarkerPos);

                _completionPointX = viewportPos.x;

                // With target 0, an x of 0.02 keeps polling and -0.01 completes. If Stop ends the
                // coroutine first, _isComplete stays false.
                if (_completionPointX < completionTarget)
                {
                    _isComplete = true;
                    yield break;
                }
                yield return null;
            }
        }

        protected class Wait : Wait<BaseScrollingMirage>
        {
            public Wait(BaseScrollingMirage owner) : base(owner) { }

            public override bool keepWaiting => _owner._isComplete == false;
        }
    }
}
