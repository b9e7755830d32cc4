/*
 * Moves a target transform to the right on each Move call and snaps it onto the ground below. Init
 * must run once first: it stores the target, caches the Rigidbody2D and builds a filter for the
 * ground layer. Move translates by speed times frame time, then casts a ray downward for two units
 * from one unit above the target. On a hit the target is placed at the hit point plus
 * positionOffset. With no hit it keeps the translated position.
 */
using UnityEngine;

namespace Race {
    public class RaceWalkWorker : MonoBehaviour {
        private const float kRaycastDistance = 2f;

        private static readonly Vector2 kVector2Right = Vector2.right;

        private static readonly Vector2 kRaycastOriginOffset = new Vector2(0f, 1f);

        private static readonly Vector2 kRaycastDirection = Vector2.down;

        [SerializeField]
        private Vector2Variable _positionOffset;

        private bool _isInited;

        private Transform _target;

        private Rigidbody2D _body;

        private RaycastHit2D[] _hits = new RaycastHit2D[8];

        private ContactFilter2D _contactFilter;

        public virtual Vector2 positionOffset {
            get { return _positionOffset.value; }
        }

        public RigidbodyType2D bodyType {
            get { return _body.bodyType; }
            set { _body.bodyType = value; }
        }

        public void Init(Transform target) {
            if (!_isInited) {
                _isInited = true;

                _target = target;

                _body = GetComponent<Rigidbody2D>();

                _contactFilter = new ContactFilter2D();
                _contactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);
            }
        }

        public void Move(float speed) {
            _target.Translate(Time.deltaTime * speed * kVector2Right);

            Vector2 point;
            if (CorrectPosition(out point)) {
                _target.position = point + positionOffset;
            }
        }

        private bool CorrectPosition(out Vector2 result) {
            // The ray spans from 1 above to 1 below the target. For example, a target at y=5
            // checks for ground between y=6 and y=4.
            if (Physics2D.Raycast((Vector2)_target.position + kRaycastOriginOffset, kRaycastDirection, _contactFilter, _hits, kRaycastDistance) > 0) {
                RaycastHit2D hit = _hits[0];
                result = hit.point;
                return true;
            } else {
                result = Vector2.zero;
                return false;
            }
        }
    }
}
