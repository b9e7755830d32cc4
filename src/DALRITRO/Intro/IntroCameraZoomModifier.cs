/*
 * Between OnEnter and OnExit, a per-frame coroutine sets the camera zoom from the target's
 * horizontal position across the world-space span of this object's box collider. Init must supply
 * the target before OnEnter, and OnExit stops the coroutine.
 */
using UnityEngine;

using DALRITRO.Utilities;
using System.Collections;
using SC.Math;

namespace DALRITRO.Intro
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class IntroCameraZoomModifier : WunderCameraExtra.BaseWunderCameraModifier
    {
        [SerializeField] private BoxCollider2D _collider;

        private Transform _target;

        private Coroutine _zoomCoroutine;

        public void Init(Transform target)
        {
            _target = target;
        }

        public override void OnEnter(WunderCamera camera)
        {
            _zoomCoroutine = StartCoroutine(ZoomCoroutine(camera));
        }

        public override void OnExit(WunderCamera camera)
        {
            CoroutineUtility.StopCoroutineSafe(this, ref _zoomCoroutine);
        }

        private IEnumerator ZoomCoroutine(WunderCamera camera)
        {
            var absoluteColliderX = _collider.size.x / 2;
            var surfaceOffsetX = _collider.offset.x;
            var floatingOffsetX = transform.position.x;
            // The edges are computed once, when the coroutine starts, from the collider size, the
            // collider offset and this object's x position, without scale. For example, size 10,
            // offset 1 and position 20 give edges at 16 and 26.
            var leftX = surfaceOffsetX - absoluteColliderX + floatingOffsetX;
            var rightX = surfaceOffsetX + absoluteColliderX + floatingOffsetX;

            while (true)
            {
                camera.zoom = MathExt.LerpClamp(_target.position.x, leftX, rightX, 2.8f, 1.8f);
                yield return null;
            }
        }
    }
}
