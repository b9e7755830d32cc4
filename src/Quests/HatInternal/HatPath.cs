/*
 * Builds a path from the HatPathPoint components under this object on Awake, or again from the
 * runtime button. Positions are flattened to 2D and their polyline length is summed. Each point's
 * speed factor becomes a key on a speed curve spread evenly over 0 to 1. The direction depends on
 * whether the path ends left or right of its start, and the selection probability is exposed
 * through IProbable.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.HatInternal
{
    using Direction = Weather.Windy.Direction;
    public class HatPath : MonoBehaviour, IProbable
    {
        public float speedFactor => _speedFactor;
        public AnimationCurve speedCurve => _speedCurve;
        public Vector3[] positions => _positions;
        public float length => _length;
        public Direction direction => _direction;
        public float probability => _probability;
        public HatPathType type => _type;

        [SerializeField] private HatPathType _type;
        [SerializeField] private float _speedFactor = 1f;
        [SerializeField, Range( 0, 1f )] private float _probability = 1f;

        private AnimationCurve _speedCurve;
        private Vector3[] _positions;
        private float _length;
        private Direction _direction;

        private void Awake()
        {
            CapturePoints();
        }

        [Button( ExecutionMode.Runtime )]
        private void CapturePoints()
        {
            _length = 0f;

            var points = GetComponentsInChildren<HatPathPoint>();
            int length = points.Length;

            _positions = new Vector3[length];
            _speedCurve = new AnimationCurve();

            for(int i = 0; i < length; i++)
            {
                var point = points[i];
                // The Vector2 cast drops z, so every stored position has z of 0.
                var position = (Vector2) point.transform.localPosition;

                _positions[i] = position;

                if(i > 0)
                {
                    var previousPosition = (Vector2) _positions[i - 1];
                    var offset = position - previousPosition;

                    _length += offset.magnitude;
                }

                // Keys are spread by index, not by distance: three points get times 0, 0.5 and 1.
                var time = (float) i / (length - 1);
                var speed = point.speedFactor;
                _speedCurve.AddKey( time, speed );
            }

            var startPosition = _positions[0];
            var endPosition = _positions[length - 1];
            // Example: a start x of 5 and an end x of -2 give 7, which selects InYourFace. An end
            // further right gives a negative value and InYourButt; equal x counts as InYourFace.
            var crossSign = startPosition.x - endPosition.x;

            if(crossSign >= 0f)
            {
                _direction = Direction.InYourFace;
            }
            else
            {
                _direction = Direction.InYourButt;
            }
        }
    }
}
