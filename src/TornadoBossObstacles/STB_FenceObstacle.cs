/*
 * Extends a fence obstacle with a dead-zone box sized and placed from the fence length. The
 * transform cached in OnInstantiate is used whenever triggers are adapted.
 */
using UnityEngine;
using Obstacles;

namespace TornadoBossObstacles
{
    public class STB_FenceObstacle : FenceObstacle
    {
        [Header("DeadZone")]
        [SerializeField] private BoxCollider2D _deadZoneCollider = null;
        [SerializeField] private float _deadZoneExtraLength = 2f;

        private Transform _deadZoneTransform;


        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InitDeadZone();
        }

        protected override void AdaptTriggers()
        {
            // The dead zone is adapted after the base triggers, on the same fence length.
            base.AdaptTriggers();
            AdaptDeadZone();
        }

        private void InitDeadZone()
        {
            _deadZoneTransform = _deadZoneCollider.transform;
        }

        private void AdaptDeadZone()
        {
            var size = _deadZoneCollider.size;
            // The box is longer than the fence: length 6 with extra 2 gives width 8.
            size.x = _length + _deadZoneExtraLength;
            _deadZoneCollider.size = size;

            var position = _deadZoneTransform.position;
            // The box is placed at the fence midpoint: a fence at x 10 with length 6 gives x 13.
            position.x = _transform.position.x + _length * 0.5f;
            _deadZoneTransform.position = position;
        }
    }
}
