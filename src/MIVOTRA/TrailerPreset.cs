/*
 * ScriptableObject of trailer tuning values, created from the asset menu. Inspector-edited private
 * fields are copied by CopySerialized into public fields that Trailer reads through its preset
 * reference. The public fields are NonSerialized, so they hold the asset's values only once
 * CopySerialized has run. The override copies all eighteen values and returns true.
 */
using UnityEngine;
using System;

namespace MIVOTRA 
{
    [CreateAssetMenu(
        menuName = "ScriptableObjects/Race/Vehicles/TrailerPreset",
        fileName = "TrailerPreset")]
    public class TrailerPreset : BasePreset
    {
        [NonSerialized]
        public float heightThreshold;

        [NonSerialized]
        public FloatRange absAngleChange;

        [NonSerialized]
        public FloatRange angleIgnore;

        [NonSerialized]
        public FloatRange angleLimit;

        [NonSerialized]
        public float anglePredictionTime;

        [NonSerialized]
        public float impulseFactor;

        [NonSerialized]
        public float rideBoostTargetAngle;

        [NonSerialized]
        public float rideBoostTargetAngleDuration;

        [NonSerialized]
        public float flightBoostTargetAngle;

        [NonSerialized]
        public float flightBoostTargetAngleDuration;

        [NonSerialized]
        public float flightTargetAngle;

        [NonSerialized]
        public float jumpTargetAngle;

        [NonSerialized]
        public float hoverFactor;

        [NonSerialized]
        public float heightPredictionTime;

        [NonSerialized]
        public float minFrontHeightAboveSurface;

        [NonSerialized]
        public float hoverHeightAboveSurfaceLimit;

        [NonSerialized]
        public float highSuspensionForceThreshold;

        [NonSerialized]
        public float lowSuspensionForceThreshold;

        [HeaderAttribute("Angle Stabilization")]
        [SerializeField]
        private float _heightThreshold = 0.64f;

        /// <summary>
        /// Bounds, in degrees per second per second, that UpdateOrientation's cap is chosen from,
        /// depending on how far the error lies past the ignore range.
        /// </summary>
        [SerializeField]
        private FloatRange _absAngleChange = new FloatRange(800f, 1200f);

        /// <summary>
        /// Dead zone for the predicted angle error, in degrees. It is asymmetric: errors from -12
        /// to 4.5 apply no torque.
        /// </summary>
        [SerializeField]
        private FloatRange _angleIgnore = new FloatRange(-12f, 4.5f);

        /// <summary>
        /// Outer edges for the cap calculation. An error of 19.5 or more, or -27 or less, reaches
        /// the far end of absAngleChange.
        /// </summary>
        [SerializeField]
        private FloatRange _angleLimit = new FloatRange(-27f, 19.5f);

        /// <summary>
        /// Look-ahead time, in seconds, used to predict the angle from the angular velocity.
        /// </summary>
        [SerializeField]
        private float _anglePredictionTime = 0.32f;

        /// <summary>
        /// Scales the wanted correction before the cap is applied. At 1, the full error is
        /// requested in one physics step.
        /// </summary>
        [SerializeField]
        private float _impulseFactor = 1f;

        [SerializeField]
        private float _rideBoostTargetAngle = 30f;

        [SerializeField]
        private float _rideBoostTargetAngleDuration = 2f;

        [SerializeField]
        private float _flightBoostTargetAngle = -10f;

        [SerializeField]
        private float _flightBoostTargetAngleDuration = 1.5f;

        [SerializeField]
        private float _flightTargetAngle = -5f;

        [SerializeField]
        private float _jumpTargetAngle = 5f;

        [HeaderAttribute("Height Stabilization"), SerializeField]
        private float _hoverFactor = 0.25f;

        /// <summary>
        /// Look-ahead time, in seconds, for predicting height from vertical velocity.
        /// </summary>
        [SerializeField]
        private float _heightPredictionTime = 0.16f;

        /// <summary>
        /// Lowest hover target above the front probe point.
        /// </summary>
        [SerializeField]
        private float _minFrontHeightAboveSurface = 0.16f;

        /// <summary>
        /// Highest hover target above the middle probe point. It becomes the upper clamp in
        /// Trailer.targetHeight.
        /// </summary>
        [SerializeField]
        private float _hoverHeightAboveSurfaceLimit = 0.4f;

        [HeaderAttribute("Suspension"), SerializeField]
        private float _highSuspensionForceThreshold = 150f;

        [SerializeField]
        private float _lowSuspensionForceThreshold = 130f;

        protected override bool CopySerialized()
        {
            heightThreshold = _heightThreshold;
            absAngleChange = _absAngleChange;
            angleIgnore = _angleIgnore;
            angleLimit = _angleLimit;
            anglePredictionTime = _anglePredictionTime;
            impulseFactor = _impulseFactor;
            rideBoostTargetAngle = _rideBoostTargetAngle;
            rideBoostTargetAngleDuration = _rideBoostTargetAngleDuration;
            flightBoostTargetAngle = _flightBoostTargetAngle;
            flightBoostTargetAngleDuration = _flightBoostTargetAngleDuration;
            flightTargetAngle = _flightTargetAngle;
            jumpTargetAngle = _jumpTargetAngle;
            hoverFactor = _hoverFactor;
            heightPredictionTime = _heightPredictionTime;
            minFrontHeightAboveSurface = _minFrontHeightAboveSurface;
            hoverHeightAboveSurfaceLimit = _hoverHeightAboveSurfaceLimit;
            highSuspensionForceThreshold = _highSuspensionForceThreshold;
            lowSuspensionForceThreshold = _lowSuspensionForceThreshold;
            return true;
        }
    }
}
