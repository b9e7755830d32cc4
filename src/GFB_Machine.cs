/*
 * Drives a physics-based boss machine along x so that its aim point keeps a chosen offset from a
 * player vehicle. Init must run first: it caches the vehicle, every child Rigidbody2D, the wheel
 * positions, the total mass and a surface probe. Each frame while moving, the destination x is
 * recomputed from the vehicle position plus an offset. A target speed then follows from how fast
 * that destination moves and how far the aim point lags or leads it. FixedUpdate pushes the main
 * body toward that speed and applies torque impulses that align it with the ground.
 * onLocationReached fires once per destination when the filtered distance falls inside a
 * threshold.
 */
using BitStrap;
using SC.Math;
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 649

public class GFB_Machine : MonoBehaviour
{
    [Header("Main")]
    [SerializeField] private Animator _animator;
    [SerializeField] private Rigidbody2D _mainBody;
    [SerializeField] private Transform _hullRoot;
    [SerializeField] private Transform _forcePoint;
    [SerializeField] private Transform _aimPoint;
    [SerializeField] private Transform[] _wheels;

    /// <summary>
    /// The hull ratio is the fraction of the main body's tilt given to the hull's world rotation in
    /// LateUpdate; with 0.25, a body tilted 20 degrees gives a hull at 5 degrees.
    /// </summary>
    [Header("Behaviour")]
    [SerializeField, Range(-1f, 1f)] private float _hullRotationRatio = 0.25f;
    /// <summary>
    /// Weight kept from the previous filtered value each frame: 0.9 moves 10 percent of the way
    /// toward the new reading.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float _filteredDistanceSmoothing = 0.9f;
    [SerializeField, Range(0f, 1f)] private float _filteredSpeedSmoothing = 0.8f;

    [Header("Animation")]
    [SerializeField] private float _animationNormalSpeedFactor = 1f;
    [SerializeField] private float _animationFastSpeedFactor = 0.75f;
    [SerializeField] private float _minAnimationSpeed = 1f;

    /// <summary>
    /// Signed x offsets from the vehicle for each destination point, read by both UpdateDestination
    /// and GetOffset.
    /// </summary>
    [Header("Movement")]
    [SerializeField] private PointOffsets _offsets;
    /// <summary>
    /// The location counts as reached once the absolute filtered distance is at most this.
    /// </summary>
    [SerializeField] private float _locationPointThreshold = 0.05f;
    /// <summary>
    /// Gap between the aim point and the predicted destination over which the speed-up, slow-down
    /// and smoothing ramps run.
    /// </summary>
    [SerializeField] private float _speedPointThreshold = 0.2f;

    [Space]
    [SerializeField] private SpeedData _normalSpeedData = SpeedData.Default;
    /// <summary>
    /// Used instead of the normal set when the assistance manager reports assistance as required at
    /// the moment Init runs or the mode changes.
    /// </summary>
    [SerializeField] private SpeedData _assistedSpeedData = SpeedData.Default;

    [Space]
    [SerializeField] private float _speedSmooth = 0.32f;
    /// <summary>
    /// Multipliers on the destination speed when the aim point is a full threshold behind or ahead.
    /// </summary>
    [SerializeField] private float _speedUpFactor = 1.25f;
    [SerializeField] private float _slowDownFactor = 0.8f;

    /// <summary>
    /// The minimum absolute surface x is the smallest horizontal share of the ground direction used
    /// to scale the push, so a steep slope never cuts it below 64 percent by default.
    /// </summary>
    [Space]
    [SerializeField] private float _minAbsSurfaceDirX = 0.64f;

    [Header("Stabilization")]
    [SerializeField] private Transform _backSurfaceProbe;
    [SerializeField] private Transform _frontSurfaceProbe;
    /// <summary>
    /// Probe height difference above which the ground is treated as uneven and the body is steered
    /// back to level instead of to the slope.
    /// </summary>
    [SerializeField] private float _maxHeightDiff = 0.25f;
    /// <summary>
    /// Seconds of current spin added to the angle before the error is taken, so correction eases
    /// off while the body is already turning the right way.
    /// </summary>
    [SerializeField] private float _anglePredictionTime = 0.32f;
    /// <summary>
    /// Angle errors inside this range get no correction; the limit range marks where correction
    /// strength reaches its maximum.
    /// </summary>
    [SerializeField] private FloatRange _angleIgnore = new FloatRange(-12f, 4.5f);
    [SerializeField] private FloatRange _angleLimit = new FloatRange(-27f, 19.5f);

    /// <summary>
    /// The absolute angle change range bounds the angular velocity one physics step may add, after
    /// scaling by the step length; it is interpolated from min at the ignore edge to max at the
    /// limit edge.
    /// </summary>
    [Space]
    [SerializeField] private FloatRange _absAngleChange = new FloatRange(800f, 1200f);
    [SerializeField] private float _impulseFactor = 1f;

    [Header("Audio")]
    [SerializeField] private AudioSource _engineAudio;
    [SerializeField] private FloatRange _enginePitchRange = new FloatRange(0.8f, 1.2f);
    /// <summary>
    /// Filtered speeds mapped onto the pitch range; the normal speed gives pitch 1.
    /// </summary>
    [SerializeField] private FloatRange _engineSpeedRange = new FloatRange(0.5f, 3f);
    [SerializeField] private float _engineNormalSpeed = 1.7f;

    /// <summary>
    /// Inspector flags: stabilizing gates the torque correction, and moving gates all movement and
    /// speed updates.
    /// </summary>
    [Header("Debug")]
    [SerializeField] private bool _isStabilizing;
    [SerializeField] private bool _isMoving;

    // Property buffer
    private float _speedLimitFactor = 1f;
    /// <summary>
    /// Both factors are replaced only once the animator reaches the ride state of the new mode;
    /// Init seeds the speed limit from the normal factor.
    /// </summary>
    private float _animationSpeedFactor = 1f;

    private AssistanceManager _assistanceManager;

    private SurfaceProbeController _surfaceProbeController;

    private static readonly int kSpeedFactorFloatHash =
        Animator.StringToHash("SpeedFactor");

    private static readonly int kMachineRideFastStateHash =
        Animator.StringToHash("MachineRideFast");

    private static readonly int kMachineRideNormalStateHash =
        Animator.StringToHash("MachineRideNormal");

    private static readonly string kMachineLayerName = "Machine";

    private static readonly Vector3 kForwardVector = Vector3.forward;

    private Rigidbody2D[] _allBodies;
    private BaseVehicleController _vehicle;
    private Coroutine _speedFactorCoroutine;

    private GFB_BearBossHelper.Mode _mode;
    private GFB_BearBossHelper.Point _destination = GFB_BearBossHelper.Point.None;
    private GFB_BearBossHelper.Point _location = GFB_BearBossHelper.Point.None;

    private Transform _vehicleTransform;
    private Transform _mainBodyTransform;
    private Vector3[] _initWheelsPositions;

    private float _totalMass;

    /// <summary>
    /// Horizontal speed the physics step aims for, capped by the vehicle's normal speed times the
    /// speed limit factor.
    /// </summary>
    [SerializeField, ReadOnly] private float _targetSpeed;
    private float _targetSpeedDamp;

    /// <summary>
    /// Destination x for this frame and the previous one; their difference over the frame time
    /// gives the destination's speed.
    /// </summary>
    private float _destinationMoment;
    private float _oldDestinationMoment;

    [SerializeField, ReadOnly] private float _filteredDistance;
    [SerializeField, ReadOnly] private float _filteredSpeed;

    /// <summary>
    /// Set when the destination changes, so the next speed update skips the jump between the old
    /// and new offsets.
    /// </summary>
    private bool _isDestinationDirty;

    #region Properties

    public GFB_BearBossHelper.Mode mode
    {
        get
        {
            return _mode;
        }
        // Speed data is chosen by assistance at the moment of change. The state hash passed along
        // is what the coroutine waits for. Modes not listed change the field but schedule nothing.
        set
        {
            if (value != _mode)
            {
                var speedData = _assistanceManager.isAssistanceRequired ? _assistedSpeedData : _normalSpeedData;
                _mode = value;

                switch (_mode)
                {
                    case GFB_BearBossHelper.Mode.Normal:
                        {
                            ScheduleSpeedFactorChange(kMachineRideNormalStateHash, speedData.normalFactor, _animationNormalSpeedFactor);
                            break;
                        }
                    case GFB_BearBossHelper.Mode.Fast:
                        {
                            ScheduleSpeedFactorChange(kMachineRideFastStateHash, speedData.fastFactor, _animationFastSpeedFactor);
                            break;
                        }
                }
            }
        }
    }

    public GFB_BearBossHelper.Point destination
    {
        get
        {
            return _destination;
        }
        // Recomputes the destination at once, restarts the filter from the real distance instead
        // of blending from the old one, and clears the location so the new point can be reported.
        set
        {
            if (value != _destination)
            {
                _isDestinationDirty = true;
                _destination = value;
                UpdateDestination();
                _filteredDistance = realDistance;

                _location = GFB_BearBossHelper.Point.None;
            }
        }
    }

    public GFB_BearBossHelper.Point location
    {
        get
        {
            return _location;
        }
    }

    /// <summary>
    /// Positive while the destination lies ahead of the aim point in +x.
    /// </summary>
    public float realDistance
    {
        get
        {
            var realPosition = _aimPoint.position.x;
            return _destinationMoment - realPosition;
        }
    }

    public float filteredDistance
    {
        get
        {
            return _filteredDistance;
        }
    }

    public float filteredSpeed
    {
        get
        {
            return _filteredSpeed;
        }
    }

    public float targetSpeed
    {
        get
        {
            return _targetSpeed;
        }
    }

    #endregion Properties

    // Events: -----------------------------------------------

    public event Action<GFB_BearBossHelper.Point> onLocationReached;

    // MonoBehaviour: ----------------------------------------

    private void Update()
    {
        UpdateMovement();
        UpdateEngine();
    }

    private void LateUpdate()
    {
        UpdateHullBodyRotation();
    }

    private void FixedUpdate()
    {
        Move();
    }

    // ---------------

    public void Init(BaseVehicleController vehicle)
    {
        _vehicle = vehicle;
        _vehicleTransform = _vehicle.transform;

        _assistanceManager = AssistanceManager.I;

        // Order matters: the mass and inertia step needs the body list, and InitBehaviour needs
        // the assistance manager fetched above.
        CaptureComponents();
        CaptureAllBodies();
        StoreWheelsPositions();
        InitTotalMassAndInertia();
        InitSurfaceProbeController();
        InitBehaviour();
    }

    /// <summary>
    /// Freezes every captured body, clears its motion and puts the wheels and the main body back to
    /// their stored pose. Unlock only resumes simulation, so motion restarts from zero.
    /// </summary>
    public void Lock()
    {
        var zero = Vector2.zero;
        var bodiesCount = _allBodies.Length;
        for (int i = 0; i < bodiesCount; ++i)
        {
            var body = _allBodies[i];
            body.simulated = false;
            body.velocity = zero;
            body.angularVelocity = 0f;
        }
        RestoreWheelsPositions();
        _mainBodyTransform.rotation = Quaternion.identity;
    }

    public void Unlock()
    {
        var bodiesCount = _allBodies.Length;
        for (int i = 0; i < bodiesCount; ++i)
            _allBodies[i].simulated = true;
    }

    // ---------------

    public float GetOffset(GFB_BearBossHelper.Point destination)
    {
        // Same offsets that UpdateDestination adds to the vehicle x; None yields 0.
        switch (destination)
        {
            case GFB_BearBossHelper.Point.Close:
                {
                    return _offsets.close;
                }
            case GFB_BearBossHelper.Point.Distant:
                {
                    return _offsets.distant;
                }
            case GFB_BearBossHelper.Point.Offscreen:
                {
                    return _offsets.offscreen;
                }
            default:
                {
                    return 0f;
                }
        }
    }

    // ---------------

    private void Move()
    {
        // The probe updates first, so stabilization and speed both read this step's ground sample.
        _surfaceProbeController.Update();
        UpdateStabilization();
        UpdateSpeed();
    }

    // ---------------

    private void UpdateEngine()
    {
        const float kEngineDefaultPitch = 1f;
        var enginePitch = kEngineDefaultPitch;
        var filteredSpeed = _filteredSpeed;

        // Pitch is piecewise and follows the destination's filtered speed, not the body. With
        // defaults, 2.35 lies halfway from 1.7 to 3 and gives 1.1; 1.1 lies halfway from 0.5 to
        // 1.7 and gives 0.9; speeds outside 0.5 to 3 clamp to 0.8 or 1.2.
        if (filteredSpeed >= _engineNormalSpeed)
        {
            enginePitch = MathExt.LerpClamp(filteredSpeed, _engineNormalSpeed, _engineSpeedRange.max,
                kEngineDefaultPitch, _enginePitchRange.max);
        }
        else
        {
            enginePitch = MathExt.LerpClamp(filteredSpeed, _engineSpeedRange.min, _engineNormalSpeed,
                _enginePitchRange.min, kEngineDefaultPitch);
        }

        _engineAudio.pitch = enginePitch;
    }

    private void UpdateMovement()
    {
        if (!_isMoving)
            return;

        // The location is checked against last frame's filtered distance, before this frame's
        // destination and distance are computed.
        UpdateLocation();
        UpdateDestination();
        UpdateTargetSpeed();
        UpdateDistanceMeter();
        UpdateAnimationSpeed();
    }

    // ---------------

    private void UpdateDestination()
    {
        _oldDestinationMoment = _destinationMoment;

        var vehiclePosition = _vehicleTransform.position;
        // With None, the destination x stays put, so the previous and current values match and its
        // computed speed is 0.
        switch (_destination)
        {
            case GFB_BearBossHelper.Point.Close:
                {
                    _destinationMoment = vehiclePosition.x + _offsets.close;
                    break;
                }
            case GFB_BearBossHelper.Point.Distant:
                {
                    _destinationMoment = vehiclePosition.x + _offsets.distant;
                    break;
                }
            case GFB_BearBossHelper.Point.Offscreen:
                {
                    _destinationMoment = vehiclePosition.x + _offsets.offscreen;
                    break;
                }
        }
    }

    private void UpdateLocation()
    {
        // Fires once per destination: after it is reached, the location equals the destination
        // until the setter clears it.
        if (GFB_BearBossHelper.Point.None == _destination
            || _location == _destination)
            return;

        if (Mathf.Abs(_filteredDistance) <= _locationPointThreshold)
        {
            _location = _destination;
            DelegateUtility.InvokeSafe(onLocationReached, _location);
        }
    }

    private void UpdateTargetSpeed()
    {
        var deltaTime = Time.deltaTime;

        if (deltaTime <= 0f) // Prevent NaNs
            return;

        var realPosition = _aimPoint.position.x;
        var destinationVelocity = 0f;

        // Right after a change, the difference would include the offset jump; switching from
        // offset 2 to 6 reads as 4 units in one frame. The current target speed stands in for that
        // one update.
        if (_isDestinationDirty)
        {
            destinationVelocity = _targetSpeed;
            _isDestinationDirty = false;
        }
        else
        {
            destinationVelocity = (_destinationMoment - _oldDestinationMoment) / deltaTime;
        }

        // The destination is predicted one frame ahead; a positive gap means the aim point is
        // behind it.
        var destinationSimulated = _destinationMoment + destinationVelocity * deltaTime;
        var absDiff = destinationSimulated - realPosition;

        var factor = destinationVelocity;
        // With threshold 0.2 and speed-up 1.25, a gap of 0.1 behind maps to 1.125, so a
        // destination moving at 4 asks for 4.5. A gap of 0.1 ahead with slow-down 0.8 maps to 0.9,
        // asking for 3.6.
        if (realPosition <= destinationSimulated)
        {
            factor *= MathExt.LerpClamp(absDiff, 0f, _speedPointThreshold, 1f, _speedUpFactor);
        }
        else
        {
            factor *= MathExt.LerpClamp(absDiff, -_speedPointThreshold, 0f, _slowDownFactor, 1f);
        }

        // Smoothing time shrinks as the gap grows: a gap of 0.1 of 0.2 gives (1 - 0.5) * 0.32 =
        // 0.16 s, and any gap at or past the threshold gives 0.
        var smooth = (1f - Mathf.Clamp01(Mathf.Abs(absDiff / _speedPointThreshold))) * _speedSmooth;
        _targetSpeed = MathExt.SmoothDamp(_targetSpeed, factor, ref _targetSpeedDamp, smooth, float.PositiveInfinity);
        // Only an upper cap; lower and negative values pass unchanged.
        _targetSpeed = Mathf.Min(_targetSpeed, _vehicle.normalSpeed * _speedLimitFactor);

        // With default smoothing, 80 percent of the old value is kept each frame; this estimate of
        // the destination's speed drives the engine pitch.
        _filteredSpeed = Mathf.Lerp(destinationVelocity, _filteredSpeed, _filteredSpeedSmoothing);
    }

    private void UpdateDistanceMeter()
    {
        var currentDistance = realDistance;
        _filteredDistance = Mathf.Lerp(currentDistance, _filteredDistance, _filteredDistanceSmoothing);
    }

    // ---------------

    private void UpdateHullBodyRotation()
    {
        var stabilizedRotation = Quaternion.AngleAxis(MathExt.WrapPosNeg180(_mainBodyTransform.eulerAngles.z) * _hullRotationRatio, kForwardVector);
        _hullRoot.rotation = stabilizedRotation;
    }

    // ---------------

    private void UpdateSpeed()
    {
        if (!_isMoving)
            return;

        // No push at all on a step where the probe fails.
        if (_surfaceProbeController.success)
        {
            var surfaceDirX = _surfaceProbeController.surfaceDir.x;

            // Keeps the sign of the ground direction and raises its magnitude to at least the
            // minimum: 0.3 becomes 0.64, while -0.9 stays -0.9.
            if (0f <= surfaceDirX)
            {
                surfaceDirX = Mathf.Max(_minAbsSurfaceDirX, surfaceDirX);
            }
            else
            {
                surfaceDirX = Mathf.Min(-_minAbsSurfaceDirX, surfaceDirX);
            }

            var diffSpeed = _mainBody.velocity.x;

            // Velocity change still needed along x. Target 4, dirX 0.8 and current 3 give 0.2;
            // with a summed mass of 10 and a 0.02 s step, the force is 100, an impulse of mass
            // times the change delivered over one step.
            var targetSpeed = _targetSpeed * surfaceDirX - diffSpeed;
            var hackImpulse = new Vector2(targetSpeed, 0f);

            var force = (_totalMass * hackImpulse) / Time.fixedDeltaTime;

            // Applied at the force point rather than the centre of mass, so it can also tilt the
            // body.
            _mainBody.AddForceAtPosition(force, _forcePoint.position);
        }
    }

    private void UpdateStabilization()
    {
        if (!_isStabilizing)
            return;

        var backPoint = _surfaceProbeController.backPoint;
        var diff = Mathf.Abs(_surfaceProbeController.frontPoint.y - backPoint.y);
        var targetAngle = 0f;

        // When the heights are within the limit the body follows the surface angle; otherwise the
        // target is 0, so it levels out over uneven ground.
        if (diff <= _maxHeightDiff)
        {
            targetAngle = _surfaceProbeController.surfaceAngle * Mathf.Rad2Deg;
        }

        UpdateOrientation(targetAngle);
    }

    private bool UpdateOrientation(float targetAngle)
    {
        var state = false;

        var deltaTime = Time.fixedDeltaTime;

        var currentAngle = _mainBody.transform.eulerAngles.z;
        // Rigidbody2D angular velocity is in degrees per second, matching the euler angle, so this
        // adds the turn expected over the prediction time.
        var predictedAngle = _mainBody.angularVelocity * _anglePredictionTime + currentAngle;
        // Wrapped so that a body at 350 degrees aiming for 0 reads as an error of 10, not -350.
        var resultAngle = MathExt.WrapPosNeg180(targetAngle - predictedAngle);

        if (!_angleIgnore.Contains(resultAngle))
        {
            var inputAngleMin = 0f;
            var inputAngleMax = 0f;
            // Strength ramps from the ignore edge to the limit edge on the side where the error
            // lies.
            if (0f <= resultAngle)
            {
                inputAngleMin = _angleIgnore.max;
                inputAngleMax = _angleLimit.max;
            }
            else
            {
                inputAngleMin = _angleIgnore.min;
                inputAngleMax = _angleLimit.min;
            }
            var tmpFactor = _absAngleChange;
            // An error of 10 with defaults lies 5.5 of 15 degrees past the ignore edge, giving
            // about 947. At a 0.02 s step the cap is about 18.9 while 10 / 0.02 = 500 is asked, so
            // the cap wins and about 0.33 rad/s is applied.
            var absAngleChange = MathExt.LerpClamp(resultAngle, inputAngleMin, inputAngleMax, tmpFactor.min, tmpFactor.max);

            var angularVelocity = resultAngle / deltaTime * _impulseFactor;
            absAngleChange *= deltaTime;
            angularVelocity = Mathf.Clamp(angularVelocity, -absAngleChange, absAngleChange) * Mathf.Deg2Rad;

            // Scaling by inertia makes the impulse change the angular velocity by exactly the
            // clamped amount.
            var torque = _mainBody.inertia * angularVelocity;

            _mainBody.AddTorque(torque, ForceMode2D.Impulse);
            state = true;
        }

        return state;
    }

    // ---------------

    private void UpdateAnimationSpeed()
    {
        var animationSpeed = _mainBody.velocity.x * _animationSpeedFactor;
        // The floor keeps the ride animation playing when the body is slow, stopped or reversing.
        animationSpeed = Mathf.Max(animationSpeed, _minAnimationSpeed);

        _animator.SetFloat(kSpeedFactorFloatHash, animationSpeed);
    }

    private void ScheduleSpeedFactorChange(int targetStateHash, float targetSpeedFactor, float animationSpeedFactor)
    {
        // Stops any pending change first, so only the latest mode's factors are applied.
        CoroutineUtility.StopCoroutineSafe(this, ref _speedFactorCoroutine);
        _speedFactorCoroutine = StartCoroutine(ChangeSpeedFactorCoroutine(targetStateHash, targetSpeedFactor, animationSpeedFactor));
    }

    private IEnumerator ChangeSpeedFactorCoroutine(int targetStateHash, float targetSpeedFactor, float animationSpeedFactor)
    {
        var machineLayerIndex = _animator.GetLayerIndex(kMachineLayerName);
        var animationChanged = false;

        while (!animationChanged)
        {
            // Polls every frame and skips frames spent in a transition; the factors change only
            // once the machine layer has settled in the target ride state.
            if (!_animator.IsInTransition(machineLayerIndex))
            {
                animationChanged = _animator.GetCurrentAnimatorStateInfo(machineLayerIndex).shortNameHash == targetStateHash;
            }
            yield return null;
        }

        _speedLimitFactor = targetSpeedFactor;
        _animationSpeedFactor = animationSpeedFactor;
    }

    // ---------------

    private void RestoreWheelsPositions()
    {
        var wheelsCount = _wheels.Length;
        for (int i = 0; i < wheelsCount; ++i)
            _wheels[i].localPosition = _initWheelsPositions[i];
    }

    private void StoreWheelsPositions()
    {
        var wheelsCount = _wheels.Length;

        _initWheelsPositions = new Vector3[wheelsCount];

        for (int i = 0; i < wheelsCount; ++i)
            _initWheelsPositions[i] = _wheels[i].localPosition;
    }

    // ---------------

    private void InitBehaviour()
    {
        // Assistance is read here and on mode changes only; a later change in assistance waits for
        // the next mode change.
        var speedData = _assistanceManager.isAssistanceRequired ? _assistedSpeedData : _normalSpeedData;
        _speedLimitFactor = speedData.normalFactor;
    }

    private void InitTotalMassAndInertia()
    {
        _totalMass = 0f;
        foreach (var body in _allBodies)
        {
            // Every captured body's inertia is overwritten with 1; the summed mass sizes the push
            // in UpdateSpeed.
            body.inertia = 1f;
            _totalMass += body.mass;
        }
    }

    private void InitSurfaceProbeController()
    {
        var mainTransform = transform;
        var mask = SmartTagsAndLayers.Layers.Ground.Mask;
        var targetTag = "Surface";
        _surfaceProbeController = new SurfaceProbeController(mainTransform, _backSurfaceProbe, _frontSurfaceProbe, mask, targetTag);
    }

    private void CaptureAllBodies()
    {
        // Includes inactive children, so Lock and Unlock also reach bodies that were disabled at
        // Init.
        _allBodies = GetComponentsInChildren<Rigidbody2D>(true);
    }

    private void CaptureComponents()
    {
        _mainBodyTransform = _mainBody.transform;
    }

    // Types: ------------------------------------------------

    [Serializable]
    private struct SpeedData
    {
        /// <summary>
        /// Multipliers on the vehicle's normal speed that form the speed cap in each mode.
        /// </summary>
        public float normalFactor;
        public float fastFactor;

        public static readonly SpeedData Default = new SpeedData
        {
            normalFactor = 1f,
            fastFactor = 1f
        };
    }

    [Serializable]
    private struct PointOffsets
    {
        public float close;
        public float distant;
        public float offscreen;
    }
}
