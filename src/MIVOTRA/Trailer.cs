/*
 * Physics trailer towed behind the race vehicle. Awake finds the DistanceJoint2D among the
 * connection joints, which the mode setter then toggles. Start sums the child rigidbody masses and
 * builds the surface probe controller. Init, called by the race manager, places the trailer behind
 * the vehicle, attaches the joints and rope, and registers a zero-influence camera target. Each
 * FixedUpdate refreshes the probes, then applies stabilising torque, hover force, suspension
 * sounds and wheel animation speed. Static modificator events drive the rest: Brake fades the
 * camera target's influence in and out, and Propeller starts and ends hovering with the balloons.
 */
using System;
using SC.Math;
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;
using WunderCameraExtra;
using Race.Consts;
using Race;

namespace MIVOTRA
{
    public class Trailer : MonoBehaviour
    {
        [SerializeField]
        private TrailerPreset _preset = null;

        [SerializeField]
        private TrailerInternal.TrailerRope _rope = null;

        [SerializeField]
        private TrailerInternal.TrailerBalloons[] _balloons = null;

        [SerializeField]
        private Rigidbody2D _bodyRigidbody = null;

        [SerializeField]
        private AnchoredJoint2D[] _connectionJoints = null;

        [SerializeField]
        private TrailerInternal.TrailerPassenger[] _passengers = null;

        [HeaderAttribute("Animation")]
        [SerializeField]
        private Animator _animator = null;

        [SerializeField]
        private FloatRange _animationSpeedIn;

        [SerializeField]
        private FloatRange _animationSpeedOut;

        [HeaderAttribute("Stabilization")]
        [SerializeField]
        private Transform _backSurfaceProbe = null;

        [SerializeField]
        private Transform _frontSurfaceProbe = null;

        [HeaderAttribute("Suspention")]
        [SerializeField]
        private SpringJoint2D _backSpring = null;

        [SerializeField]
        private SpringJoint2D _frontSpring = null;

        [HeaderAttribute("Audio")]
        [SerializeField]
        private RandomAudioClipPlayer _highSuspensionAudio = null;

        [SerializeField]
        private RandomAudioClipPlayer _lowSuspensionAudio = null;

        [HeaderAttribute("Vehicle")]
        [SerializeField, NormalizedRange]
        private float _vehicleJumpFactor = 0.5f;

        [SerializeField]
        private Vector2 _vehicleOffset = new Vector2(-0.4f, 0.2f);

        [HeaderAttribute("Camera")]
        [SerializeField]
        private Vector2 _brakeCameraInfluence = new Vector2(0.5f, 0.5f);

        [SerializeField]
        private float _brakerCameraInDuration = 0.25f;

        [SerializeField]
        private float _brakerCameraOutDuration = 0.25f;

        /// <summary>
        /// Starts as VehicleCondition.Default. Propeller events change its hover flag and
        /// stabilisation mode, and hovering sets isRidable.
        /// </summary>
        private VehicleCondition _condition = VehicleCondition.Default;
        private Transform _transform;
        private SurfaceProbeController _surfaceProbeController;
        private BaseVehicleController _vehicle;
        private DistanceJoint2D _distanceConnectionJoint;
        private BaseFollowerTarget _brakeFollowerTarget;
        private Mode _mode;
        /// <summary>
        /// Total mass of the simulated child bodies. The hover force uses it to hold up the whole
        /// trailer, not just the main body.
        /// </summary>
        private float _totalMass;
        /// <summary>
        /// Recomputed on every hover step before targetHeight reads it, where it serves as the
        /// upper clamp.
        /// </summary>
        private float _heightLimit;

        /// <summary>
        /// Usual makes the distance joint limit only the maximum distance, so the rope can go
        /// slack. Intro holds the distance fixed. The setter needs Awake to have found the joint
        /// first.
        /// </summary>
        public Mode mode
        {
            get {
                return _mode;
            }
            set
            {
                _mode = value;
                switch (_mode) {
                    case Mode.Usual:
                        _distanceConnectionJoint.maxDistanceOnly = true;
                        break;
                    case Mode.Intro:
                        _distanceConnectionJoint.maxDistanceOnly = false;
                        break;
                }
            }
        }

        /// <summary>
        /// The vehicle's target height, clamped between the front probe point plus
        /// minFrontHeightAboveSurface and _heightLimit. Example: front point y 1.0 with 0.16 gives
        /// 1.16, and middle point y 1.1 plus the 0.4 hover limit gives 1.5. A vehicle target of 2.0
        /// then becomes 1.5, and 0.9 becomes 1.16.
        /// </summary>
        private float targetHeight
        {
            get {
                var minFrontHeightAboveSurface = _preset.minFrontHeightAboveSurface;
                var minFrontHeight = _surfaceProbeController.frontPoint.y + minFrontHeightAboveSurface;
                return Mathf.Clamp(_vehicle.targetHeight, minFrontHeight, _heightLimit);
            }
        }

        private void Awake()
        {
            _transform = transform;
            InitDistanceConnectionJoint();
        }

        private void Start()
        {
            CalculateTotalMass();
            InitSurfaceProbeController();
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void FixedUpdate()
        {
            // Probes are updated first, so every later step in this tick reads this step's surface
            // points.
            _surfaceProbeController.Update();
            UpdateStabilization();
            UpdateHovering();
            UpdateSuspensionSound();
            UpdateWheelAnimationSpeed();
        }

        public void Init(BaseVehicleController vehicle)
        {
            _vehicle = vehicle;
            ConnectToVehicle();
            SetupCamera();
        }

        private void ConnectToVehicle()
        {
            // Leftover motion is cleared before the trailer is teleported, so it does not fly off
            // once the joints attach.
            _bodyRigidbody.velocity = Vector2.zero;
            _bodyRigidbody.angularVelocity = 0f;

            var vehicleTransform = _vehicle.transform;
            var vehicleRigidbody2D = _vehicle.bodyRigidbody;
            // Sets the vehicle's jumpFactor to this normalised value, 0.5 by default, while it
            // tows the trailer.
            _vehicle.jumpFactor = _vehicleJumpFactor;
            _rope.Init(_vehicle.trailerPoint);

            // With the default offset, the trailer is placed 0.4 units behind and 0.2 units above
            // the vehicle, with its rotation reset.
            var pos = vehicleTransform.position + (Vector3)_vehicleOffset;
            _transform.SetPositionAndRotation(pos, Quaternion.identity);

            // Every connection joint is connected to the vehicle body, uses the trailer point's
            // local position as its connected anchor, and is then enabled.
            var anchor = _vehicle.trailerPoint.localPosition;
            foreach (var joint in _connectionJoints) {
                joint.connectedBody = vehicleRigidbody2D;
                joint.connectedAnchor = anchor;
                joint.enabled = true;
            }
        }

        private void SetupCamera()
        {
            var follower = UnitySemiSingleton<BaseRaceManager>.I.camera.follower;
            // The target starts with zero influence, so it moves the camera only while a Brake
            // fade raises the influence.
            _brakeFollowerTarget = follower.AddTarget(_transform, kCameraZeroInfluence);
        }

        /// <summary>
        /// Squared reaction forces are compared with squared thresholds, so no square root is
        /// needed. Forces are read only if at least one player is idle, and each clip starts only
        /// if it is not already playing. Example with thresholds 130 and 150: a force of 140 gives
        /// 19600, which exceeds 16900, so the low clip plays. It stays below 22500, so the high
        /// clip does not.
        /// </summary>
        private void UpdateSuspensionSound()
        {
            var force = 0f;
            var isLowPlaying = _lowSuspensionAudio.source.isPlaying;
            var isHighPlaying = _highSuspensionAudio.source.isPlaying;
            if (!isHighPlaying || !isLowPlaying) {
                var backSpringForce = _backSpring.reactionForce.sqrMagnitude;
                var frontSpringForce = _frontSpring.reactionForce.sqrMagnitude;
                force = Mathf.Max(backSpringForce, frontSpringForce);
            }

            if (!isLowPlaying) {
                var lowForceThreshold = _preset.lowSuspensionForceThreshold;
                if (force > lowForceThreshold * lowForceThreshold) {
                    _lowSuspensionAudio.Play();
                }
            }

            if (!isHighPlaying) {
                var highForceThreshold = _preset.highSuspensionForceThreshold;
                if (force > highForceThreshold * highForceThreshold) {
                    _highSuspensionAudio.Play();
                }
            }
        }

        /// <summary>
        /// In Surface mode, the trailer turns toward the surface angle, converted from radians to
        /// degrees, only while the surface is within heightThreshold. Otherwise no torque is
        /// applied. Absolute mode always turns toward level.
        /// </summary>
        private void UpdateStabilization()
        {
            switch (_condition.stabilizationMode) {
                case VehicleCondition.StabilizationMode.Surface:
                    var isSurfaceInRange = _surfaceProbeController.isInRange(_preset.heightThreshold);
                    if (isSurfaceInRange) {
                        var targetSurfaceAngle = _surfaceProbeController.surfaceAngle;
                        var targetAngle = kTargetAngle + targetSurfaceAngle * Mathf.Rad2Deg;
                        UpdateOrientation(targetAngle);
                    }
                    break;
                case VehicleCondition.StabilizationMode.Absolute:
                    UpdateOrientation(kTargetAngle);
                    break;
            }
        }

        /// <summary>
        /// Predicts the angle anglePredictionTime seconds ahead from the current angular velocity
        /// and wraps the error into ±180. An error inside angleIgnore is left alone. Otherwise, the
        /// edges of angleIgnore and angleLimit on the error's side and the absAngleChange bounds go
        /// into LerpClamp to get a cap. The wanted correction, error divided by the step time and
        /// scaled by impulseFactor, is clamped to cap × step time. Example: an error of 12 at 0.02
        /// s wants 600, but a cap of 1000 limits it to 20 deg/s. That is about 0.35 rad/s, applied
        /// as an inertia-scaled impulse.
        /// </summary>
        private bool UpdateOrientation(float targetAngle)
        {
            var result = false;
            var fixedDelta = Time.fixedDeltaTime;
            var z = _bodyRigidbody.transform.eulerAngles.z;
            var futureAngle = _bodyRigidbody.angularVelocity * _preset.anglePredictionTime + z;
            var angleDelta = MathExt.WrapPosNeg180(targetAngle - futureAngle);
            var angleRange = _preset.angleIgnore;
            if (!angleRange.Contains(angleDelta)) {
                var subAngleRange = _preset.angleLimit;
                var rangeLimitAngle = 0f;
                var subAngleRangeLimit = 0f;
                if (angleDelta >= 0) {
                    rangeLimitAngle = angleRange.max;
                    subAngleRangeLimit = subAngleRange.max;
                } else {
                    rangeLimitAngle = angleRange.min;
                    subAngleRangeLimit = subAngleRange.min;
                }

                var absAngleChange = _preset.absAngleChange;
                var absAngle = angleDelta.LerpClamp(rangeLimitAngle, subAngleRangeLimit, absAngleChange.min, absAngleChange.max);
                var velocity = angleDelta / fixedDelta * _preset.impulseFactor;
                absAngle *= fixedDelta;
                velocity = Mathf.Clamp(velocity, -absAngle, absAngle) * Mathf.Deg2Rad;
                var torque = _bodyRigidbody.inertia * velocity;
                _bodyRigidbody.AddTorque(torque, ForceMode2D.Impulse);
                result = true;
            }

            return result;
        }

        private void UpdateHovering()
        {
            // Uses UnityEngine.Object's bool conversion, which is false while no vehicle has been
            // set.
            var hasVehicle = _vehicle;
            var isHovering = _condition.isHovering;
            var isFlyable = _condition.isFlyable;
            var isControllable = _condition.isControllable;
            // Hovering needs all four conditions, so a hovering but uncontrollable trailer gets no
            // lift.
            var doHover = hasVehicle && isHovering && isFlyable && isControllable;
            if (doHover) {
                var hoverFactor = _preset.hoverFactor;
                var heightFutureTime = _preset.heightPredictionTime;
                // Physics2D.gravity points down, so -_totalMass × gravity is an upward force that
                // cancels the trailer's whole weight.
                var gravity = _bodyRigidbody.gravityScale * Physics2D.gravity;
                _heightLimit = _surfaceProbeController.middlePoint.y + _preset.hoverHeightAboveSurfaceLimit;

                var gravityForce = -_totalMass * gravity;
                var velocity = _bodyRigidbody.velocity;
                var futureHeight = transform.position.y + heightFutureTime * velocity.y;
                var heightDelta = targetHeight - futureHeight;
                // A proportional correction toward targetHeight, using the height predicted
                // heightPredictionTime ahead. Example: mass 10, error 0.1, factor 0.25 and step
                // 0.02 give 12.5 upward on top of the weight force.
                var force = _totalMass * heightDelta * hoverFactor / Time.fixedDeltaTime;
                var hoverForce = new Vector2(0, force);
                var resultForce = gravityForce + hoverForce;
                _bodyRigidbody.AddForce(resultForce);

                _condition.isRidable = true;
            }
        }

        /// <summary>
        /// Computed once in Start. Bodies with simulation turned off are not counted.
        /// </summary>
        private void CalculateTotalMass()
        {
            _totalMass = 0f;
            var bodies = GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < bodies.Length; i++) {
                var body = bodies[i];
                if (body.simulated) {
                    _totalMass += body.mass;
                }
            }
        }

        private void UpdateWheelAnimationSpeed()
        {
            var speed = _bodyRigidbody.velocity.magnitude;
            speed = Mathf.Sign(speed) * Mathf.Abs(speed).LerpClamp(_animationSpeedIn, _animationSpeedOut);
            UpdateAnimationSpeed(speed);
        }

        /// <summary>
        /// Speed is forced to 0 unless the trailer is controllable or ridable, and the same value
        /// goes to the trailer animator and every passenger.
        /// </summary>
        private void UpdateAnimationSpeed(float speed)
        {
            speed = _condition.isControllable || _condition.isRidable ? speed : 0f;
            _animator.SetFloat(kSpeedFloatHash, speed);
            foreach (var passenger in _passengers) {
                passenger.UpdateAnimationSpeed(speed);
            }
        }

        /// <summary>
        /// Takes the first DistanceJoint2D among the connection joints and throws if there is none.
        /// It runs in Awake so that the mode setter can use the joint.
        /// </summary>
        private void InitDistanceConnectionJoint()
        {
            foreach (var connectionJoint in _connectionJoints) {
                var distanceJoint = connectionJoint as DistanceJoint2D;
                if (distanceJoint != null) {
                    _distanceConnectionJoint = distanceJoint;
                    break;
                }
            }

            ThrowIf.Object.IsNull(_distanceConnectionJoint, "Connection Joints must contain a DistanceJoint2D");
        }

        private void InitSurfaceProbeController()
        {
            _surfaceProbeController = new SurfaceProbeController(
                transform, _backSurfaceProbe, _frontSurfaceProbe,
                LayerMasks.AllGroundSurface, "Surface");
        }

        /// <summary>
        /// The tween is stored on the target and cleared in OnKill, so target.tween is null once
        /// the tween ends or is killed.
        /// </summary>
        private void FadeBrakeFollowerInfluence(BaseFollowerTarget target, Vector2 influence, float duration)
        {
            target.tween = DOTween.To(
                () => target.influence,
                (x) => target.influence = x,
                influence,
                duration
            ).OnKill(()=>{
                target.tween = null;
            });
        }

        /// <summary>
        /// Hovering inflates the balloons and switches to Absolute stabilisation, so the trailer
        /// levels out in the air. EndHovering undoes both and returns to Surface.
        /// </summary>
        private void StartHovering()
        {
            SetBalloonsState(true);
            _condition.isHovering = true;
            _condition.stabilizationMode = VehicleCondition.StabilizationMode.Absolute;
        }

        private void EndHovering()
        {
            SetBalloonsState(false);
            _condition.isHovering = false;
            _condition.stabilizationMode = VehicleCondition.StabilizationMode.Surface;
        }

        /// <summary>
        /// Only Brake and Propeller are handled; other modificators are ignored here and in
        /// OnModificatorUnuse.
        /// </summary>
        private void OnModificatorUse(ModificatorName name)
        {
            switch (name) {
                case ModificatorName.Brake:
                    FadeBrakeFollowerInfluence(_brakeFollowerTarget, _brakeCameraInfluence, _brakerCameraInDuration);
                    break;
                case ModificatorName.Propeller:
                    StartHovering();
                    break;
            }
        }

        private void OnModificatorUnuse(ModificatorName name)
        {
            switch (name) {
                case ModificatorName.Brake:
                    FadeBrakeFollowerInfluence(_brakeFollowerTarget, kCameraZeroInfluence, _brakerCameraOutDuration);
                    break;
                case ModificatorName.Propeller:
                    EndHovering();
                    break;
            }
        }

        private void SetBalloonsState(bool state)
        {
            foreach (var balloons in _balloons) {
                balloons.state = state;
            }
        }

        private void Subscribe()
        {
            BaseModificator.onAnyUse += OnModificatorUse;
            BaseModificator.onAnyUnuse += OnModificatorUnuse;
        }

        private void Unsubscribe()
        {
            BaseModificator.onAnyUse -= OnModificatorUse;
            BaseModificator.onAnyUnuse -= OnModificatorUnuse;
        }

        /// <summary>
        /// The Animator parameter hash is computed once and shared by all instances.
        /// </summary>
        private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
        private static readonly Vector2 kCameraZeroInfluence = Vector2.zero;
        private const float kTargetAngle = 0f;

        public enum Mode
        {
            Usual,
            Intro
        }
    }
}
