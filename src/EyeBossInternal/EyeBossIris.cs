/*
 * Moves the eye's transform each frame toward an aim point in the target's direction. Horizontal
 * travel is limited by a radius, and vertical travel by the lid points. Update calls LookAtTarget
 * only while a target is set. The offset is scaled by the factors, shifted by the resting point
 * and by the iris's local offset, then damped per axis, with the velocity kept in _velocity. The
 * beam root is rotated toward the same angle.
 */
using SC.Math;
using UnityEngine;

namespace EyeBossInternal
{
    public class EyeBossIris : MonoBehaviour
    {
        private static readonly Vector3 kForward = Vector3.forward;

        [Header("Points")]
        [SerializeField]
        private Transform _iris;
        [SerializeField]
        private Transform _centerPoint;
        [SerializeField]
        private Transform _topLidPoint;
        [SerializeField]
        private Transform _bottomLidPoint;

        [Header("Movement")]
        [SerializeField]
        private float _horizontalRadius = 1f;
        [SerializeField]
        private Vector2 _smoothing = new Vector2(0.9f, 0.95f);
        [SerializeField]
        private Vector2 _moveThreshold = new Vector2(0.02f, 0.02f);
        [SerializeField, Range(0f, 1f)]
        private float _radiiFactor = 1f;
        [SerializeField, Range(0f, 1f)]
        private float _followFactor = 1f;
        [SerializeField, Range(0f, 1f)]
        private float _irisFactor = 1f;

        [Header("Beam")]
        [SerializeField]
        private Transform _beamRoot;

        private Transform _transform;
        private Transform _target;
        /// <summary>
        /// Per-axis damping velocity carried between frames through the SmoothDamp refs; it is left
        /// as is on frames where the eye is settled.
        /// </summary>
        private Vector2 _velocity;

        public Transform target
        { 
            get => _target; 
            set => _target = value;
        }

        private void Awake()
        {
            _transform = transform;
        }

        private void Update()
        {
            // Unity's object null check also counts a destroyed target as missing, so the eye
            // stays where it is.
            if (!_target)
            {
                return;
            }

            LookAtTarget();
        }

        private void LookAtTarget()
        {
            Vector2 start = _centerPoint.position;
            Vector2 difference = (Vector2)_target.position - start;

            // Angle toward the target.
            float targetAngle = Mathf.Atan2(difference.y, difference.x);

            // Normalize (-1, 1).
            var targetAngleY = Mathf.Sin(targetAngle);

            float targetMagnitude = difference.magnitude;

            // Maximum magnitude for a given angle.
            var horizontalMaxMagnitude = Mathf.Abs(_horizontalRadius * Mathf.Cos(targetAngle));

            // Lid distances from the resting point, scaled by the vertical part of the angle.
            Vector2 restingPoint = _centerPoint.localPosition;

            var topLidDistance = _topLidPoint.localPosition.y - restingPoint.y;
            var bottomLidDistance = _bottomLidPoint.localPosition.y - restingPoint.y;

            var topDirectionalMagnitude = topLidDistance * Mathf.Abs(targetAngleY);
            var bottomDirectionalMagnitude = bottomLidDistance * Mathf.Abs(targetAngleY);

            // Target with magnitude relative to angle and factors.
            var finalFactor = _radiiFactor * _followFactor;

            // Distance is never negative, so this only caps it at the horizontal limit. For
            // example, with radius 1 and a target 3 units straight right, X becomes 1 times
            // finalFactor; straight up, cos is 0, so X is 0.
            var clampedTargetMagnitudeX = Mathf.Clamp(targetMagnitude, -horizontalMaxMagnitude, horizontalMaxMagnitude);
            // Both vertical bounds scale with the absolute sine. A level target gives bounds of 0
            // and no Y offset, while a target straight up lets Y reach the full top lid distance.
            var clampedTargetMagnitudeY = Mathf.Clamp(targetMagnitude, bottomDirectionalMagnitude, topDirectionalMagnitude);

            var finalTargetX = clampedTargetMagnitudeX * Mathf.Cos(targetAngle) * finalFactor;
            var finalTargetY = clampedTargetMagnitudeY * Mathf.Sin(targetAngle) * finalFactor;

            Vector2 irisTarget = _iris.localPosition;
            Vector2 currentPosition = _transform.localPosition;

            // Subtracting _iris's local offset, scaled by _irisFactor, compensates for the iris
            // sitting away from this transform's origin.
            var restingTarget = new Vector2(finalTargetX, finalTargetY) + restingPoint - (irisTarget * _irisFactor);

            Vector2 departure = restingTarget - currentPosition;
            // When both axes are under their thresholds the eye counts as settled, so tiny
            // leftover offsets cause no damping step.
            var moving = Mathf.Abs(departure.x) >= _moveThreshold.x || Mathf.Abs(departure.y) >= _moveThreshold.y;

            if (!moving)
            {
                return;
            }

            // Smooth signed factor over-time.
            var deltaTime = Time.deltaTime;
            // With an infinite maximum speed, only the smoothing times in _smoothing and deltaTime
            // limit each axis.
            var smoothedRestingTargetX = MathExt.SmoothDamp(currentPosition.x, restingTarget.x, ref _velocity.x, _smoothing.x, float.PositiveInfinity, deltaTime);
            var smoothedRestingTargetY = MathExt.SmoothDamp(currentPosition.y, restingTarget.y, ref _velocity.y, _smoothing.y, float.PositiveInfinity, deltaTime);

            _transform.localPosition = new Vector2(smoothedRestingTargetX, smoothedRestingTargetY);

            // Because of the early return above, the beam turns only on frames where the eye
            // moves. Atan2 measures radians from +X, so a target straight right gives 90 degrees
            // about Z.
            var beamAngle = targetAngle * Mathf.Rad2Deg + 90;
            _beamRoot.localRotation = Quaternion.AngleAxis(beamAngle, kForward);
        }
    }
}
