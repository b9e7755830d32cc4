/*
 * Drives the tornado boss along the track. Each frame it moves toward a destination point set as
 * an offset from the vehicle's x, attacks once it has reached the distant point, and places the
 * obstacle hit trigger by attack type. Late in the frame it tilts particle velocity by how fast it
 * runs compared with the vehicle. Init must come first: it caches the vehicle, subscribes to its
 * state changes and hides the object. Reveal places the boss at the camera's left edge and starts
 * movement, Run allows attacks, and Leave or a vehicle crash cancels attacks and sends it
 * offscreen.
 */
using BitStrap;
using DALRITRO.Utilities;
using SC.Math;
using System.Collections;
using TornadoBossInternal;
using UnityEngine;

public class STB_TornaBoss : MonoBehaviour
{
    [Header("Main")]
    [SerializeField] private Animator _animator;
    [SerializeField] private ParticleSystem _vortexParticles;
    [SerializeField] private ParticleSystem _strokesParticles;
    [SerializeField] private TornadoShade _shade;
    [SerializeField] private TornadoCameraController _cameraController;

    [Header("Movement")]
    [SerializeField] private TornadoMovementPoints _points;
    [SerializeField] private float _moveUpSmooth;
    [SerializeField] private float _moveDownSmooth;
    [SerializeField] private float _normalFollowSmooth;
    /// <summary>
    /// Arrival is reached when the absolute filtered distance to the destination is at or below
    /// this value.
    /// </summary>
    [SerializeField] private float _locationPointThreshold = 0.05f;
    /// <summary>
    /// The gap, in x units, over which the speed-up or slow-down factor and the smoothing time ramp
    /// in.
    /// </summary>
    [SerializeField] private float _speedPointThreshold = 0.2f;
    [SerializeField] private TornadoAttackController _attackController;

    [Header("Obstacle Hit Trigger")]
    [SerializeField] private Transform _hitTrigger;
    [SerializeField] private Transform _hitTriggerNormal;
    [SerializeField] private Transform _hitTriggerTight;

    [Header("Behaviour")]
    [SerializeField, Range(0, 1f)] private float _filteredDistanceSmoothing = 0.9f;
    [SerializeField, Range(0, 1f)] private float _filteredSpeedSmoothing = 0.8f;
    /// <summary>
    /// Offset from the camera's left anchor x at which the boss appears; a negative value places it
    /// further left.
    /// </summary>
    [SerializeField] private float _appearOffset = -2f;

    [Header("Particles")]
    [SerializeField] private float _absParticlesVelocity = 0.2f;
    [SerializeField] private float _absParticlesSpeedDiff = 0.5f;
    [SerializeField, Range(0, 1f)] private float _particlesVelocitySmooth = 0.5f;

    private GameObject _gameObject;
    private Transform _transform;
    private Transform _vehicleTransform;
    private ParticleSystem.VelocityOverLifetimeModule _vortexVelocityModule;
    private ParticleSystem.VelocityOverLifetimeModule _strokesVelocityModule;

    private BaseVehicleController _vehicle;

    private Mode _mode;
    private Point _destination = Point.None;
    private Point _location = Point.None;
    private MovementData _movementData;

    private float _realDistance;

    [SerializeField, ReadOnly] private float _filteredDistance;
    [SerializeField, ReadOnly] private float _filteredSpeed;
    [SerializeField, ReadOnly] private float _targetSpeed;
    private float _targetSpeedDamp;

    /// <summary>
    /// Destination x for this frame and the previous one; their difference is how far the
    /// destination moved this frame.
    /// </summary>
    private float _destinationMoment, _oldDestinationMoment;

    private float _particlesVelocity;

    private bool _canAttack;
    private bool _isMoving;
    /// <summary>
    /// Set when the destination changes, so the next speed update reuses the last target speed
    /// instead of deriving one from the jump.
    /// </summary>
    private bool _isDestinationDirty;

    public TornadoMovementPoints points => _points;
    public Mode mode { get { return _mode; } set { _mode = value; } }

    public Point destination
    {
        get => _destination;
        set
        {
            // This runs only on an actual change. UpdateDestination here also shifts the old
            // moment, so the flag set above stops that jump from being read as speed.
            if (value != _destination) {
                _isDestinationDirty = true;
                _destination = value;
                _movementData = GetMovementData(_destination);
                UpdateDestination();
                UpdateDistanceMeter();
                // The filter is reset to the real distance so the previous destination's gap does
                // not linger.
                _filteredDistance = _realDistance;
                // Arrival is cleared so it is checked again against the new destination.
                _location = Point.None;
                _cameraController.destination = _destination;
            }
        }
    }

    public float realDistance => _realDistance;

    #region MonoBehaviour

    /// <summary>
    /// Movement runs first, so the attack check and trigger placement see this frame's arrival
    /// state.
    /// </summary>
    private void Update()
    {
        UpdateMovement();
        UpdateAttacking();
        UpdateObstacleHitTrigger();
    }

    /// <summary>
    /// Particles update after Update has set this frame's target speed.
    /// </summary>
    private void LateUpdate()
    {
        UpdateParticles();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    #endregion

    public void Init(BaseVehicleController vehicle)
    {
        _vehicle = vehicle;
        _gameObject = gameObject;
        _transform = transform;
        _vehicleTransform = _vehicle.transform;
        // The subscription made here is undone in OnDestroy.
        Subscribe();

        InitParticles();
        InitCamera();
        _shade.Init();

        _attackController.Init(this, _vehicle, _cameraController);

        // The boss stays hidden and still until Reveal.
        _gameObject.SetActive(false);
    }

    public void Reveal()
    {
        // _isMoving enables movement and particles. Appear sets the position before the
        // destination setter measures the distance to it.
        _isMoving = true;
        Appear();
        destination = Point.Distant;
        _shade.FadeIn();
    }

    /// <summary>
    /// This only permits attacks; they start once the location reaches Distant.
    /// </summary>
    public void Run()
    {
        _canAttack = true;
    }

    [Button]
    public void Leave()
    {
        StartCoroutine(LeaveCoroutine());
    }

    private void InitParticles()
    {
        _vortexVelocityModule = _vortexParticles.velocityOverLifetime;
        _strokesVelocityModule = _strokesParticles.velocityOverLifetime;
    }

    private void InitCamera()
    {
        _cameraController.Init(this);
    }

    private IEnumerator LeaveCoroutine()
    {
        _canAttack = false;
        _attackController.Cancel();
        // The boss waits for the attack controller to finish cancelling before it heads offscreen.
        yield return _attackController.wait;
        destination = Point.Offscreen;
        // Follow mode makes target speed chase the offscreen point.
        _mode = Mode.Follow;
        _shade.FadeOut();
    }

    private void Appear()
    {
        var raceManager = BaseRaceManager.I;
        var cameraAnchors = raceManager.camera.anchors;
        // For example, a left anchor at x 10 with the default offset -2 gives x 8, y 0; y is then
        // eased toward the surface in UpdatePosition.
        float xPoint = cameraAnchors[WunderCamera.Anchor.Left].x + _appearOffset;
        _transform.position = new Vector3(xPoint, 0);
        _gameObject.SetActive(true);
        _cameraController.enabled = true;
    }

    private MovementData GetMovementData(Point destination)
    {
        switch (destination) {
            case Point.AttackSuction:
                return _points.attackSuction.movementData;
            case Point.AttackChase:
                return _points.attackChase.movementData;
            case Point.Offscreen:
                return _points.offscreen.movementData;
            case Point.Distant:
                return _points.distant.movementData;
        }
        // Any other point, including None, gets the default movement data.
        return MovementData.Default;
    }

    #region Attacking

    private void UpdateAttacking()
    {
        // Attack is called on every frame in which the boss is moving, allowed to attack and
        // located at Distant.
        if (!_isMoving || !_canAttack) {
            return;
        }
        if (_location == Point.Distant) {
            _attackController.Attack();
        }
    }

    #endregion

    #region Obstacles

    private void UpdateObstacleHitTrigger()
    {
        AttackType attackType = _attackController.attackType;
        // Suction uses the tight position; every other attack type uses the normal one.
        if (attackType == AttackType.Suction) {
            _hitTrigger.localPosition = _hitTriggerTight.localPosition;
        } else {
            _hitTrigger.localPosition = _hitTriggerNormal.localPosition;
        }
    }

    #endregion

    #region Movement

    private void UpdateMovement()
    {
        if (!_isMoving) {
            return;
        }
        // Arrival is tested with last frame's filtered distance. After that, the destination
        // moment is refreshed before speed, distance and position are derived from it.
        UpdateLocation();
        UpdateDestination();
        UpdateTargetSpeed();
        UpdateDistanceMeter();
        UpdatePosition();
    }

    private void UpdateDestination()
    {
        _oldDestinationMoment = _destinationMoment;
        // The destination follows the vehicle. For example, vehicle x 100 with offset 3 gives 103.
        _destinationMoment = _vehicleTransform.position.x + _movementData.offset;
    }

    private void UpdateLocation()
    {
        // Once reached, the location stays latched until the destination changes.
        if (Point.None == _destination || _location == _destination) {
            return;
        }
        if (Mathf.Abs(_filteredDistance) <= _locationPointThreshold) {
            _location = _destination;
        }
    }

    private void UpdateTargetSpeed()
    {
        Mode mode = _mode;
        // Only Follow mode changes the target speed; in other modes it keeps its last value.
        switch (mode) {
            case Mode.Follow:
                UpdateFollowTargetSpeed();
                break;
        }
    }

    private void UpdateFollowTargetSpeed()
    {
        float dt = Time.deltaTime;
        // A zero delta time, as when the game is paused, is skipped; it would otherwise divide by
        // zero below.
        if (dt <= 0) {
            return;
        }

        float currentMoment = _transform.position.x;
        float actualSpeed = 0;

        if (_isDestinationDirty) {
            // Just to prevent jump to really low/high speed because of possibly really big delta time
            actualSpeed = _targetSpeed;
            _isDestinationDirty = false;
        } else {
            // The base speed is how fast the destination moved. For example, 0.5 units in 0.02 s
            // gives 25 units per second.
            float destinationSpeed = _destinationMoment - _oldDestinationMoment;
            actualSpeed = destinationSpeed / dt;
        }

        float destinationMoment = _destinationMoment;
        float point = destinationMoment - currentMoment;

        float targetSpeed = actualSpeed;
        // When the boss is behind the destination, a gap from 0 to the threshold maps the factor
        // from 1 to speedUpFactor. When it is ahead, a gap from minus the threshold to 0 maps it
        // from slowDownFactor to 1. With threshold 0.2 and gap 0.1, the factor is halfway from 1
        // to speedUpFactor.
        if (currentMoment <= destinationMoment) {
            targetSpeed *= point.LerpClamp(0, _speedPointThreshold,
                                           1, _movementData.speedUpFactor);
        } else {
            targetSpeed *= point.LerpClamp(-_speedPointThreshold, 0,
                                           _movementData.slowDownFactor, 1);
        }

        // Smoothing is full at zero gap and reaches zero once the gap reaches the threshold, so
        // speed reacts fastest when far off. With threshold 0.2 and gap 0.1, half of
        // _normalFollowSmooth is used.
        float smoothTime = (1f - Mathf.Clamp01(Mathf.Abs(point / _speedPointThreshold))) * _normalFollowSmooth;

        _targetSpeed = _targetSpeed.SmoothDamp(targetSpeed, ref _targetSpeedDamp,
                                               smoothTime, float.PositiveInfinity);
        // The result is capped at the vehicle's normal speed times the point's limit factor.
        _targetSpeed = Mathf.Min(_targetSpeed,
                                 _vehicle.normalSpeed * _movementData.limitFactor);

        // Keeps 0.8 of the old value by default, for the read-only field.
        _filteredSpeed = Mathf.Lerp(actualSpeed, _filteredSpeed, _filteredSpeedSmoothing);
    }

    private void UpdateDistanceMeter()
    {
        float currentMoment = _transform.position.x;
        // The distance is positive while the boss is behind the destination and negative once it
        // is past it.
        _realDistance = _destinationMoment - currentMoment;

        _filteredDistance = Mathf.Lerp(_realDistance, _filteredDistance,
                                       _filteredDistanceSmoothing);
    }

    private void UpdatePosition()
    {
        float deltaTime = Time.deltaTime;
        if (deltaTime > 0) {
            Vector2 currentPosition = _transform.position;
            float currentY = currentPosition.y;
            // x advances by the target speed; y is sampled from the surface, then eased toward
            // from the old y.
            currentPosition.x += _targetSpeed * deltaTime;
            SurfaceHelper.Sample(ref currentPosition, true);
            float upDown = currentY < currentPosition.y ? _moveUpSmooth : _moveDownSmooth;
            // Using t = 1 − smooth^dt keeps the easing independent of frame rate. The up factor is
            // used when the sampled y is above the current y.
            float t = 1f - Mathf.Pow(upDown, deltaTime);
            currentPosition.y = Mathf.Lerp(currentY, currentPosition.y, t);
            _transform.position = currentPosition;
        }
    }

    #endregion

    #region Particles

    private void UpdateParticles()
    {
        if (!_isMoving) {
            return;
        }
        float xVelocity = 0;
        // Only the Suction and Chase attacks tilt the particles; any other type sets zero.
        switch (_attackController.attackType) {
            case AttackType.Suction:
            case AttackType.Chase:
                xVelocity = GetParticlesVelocity();
                break;
        }

        _vortexVelocityModule.xMultiplier = xVelocity;
        _strokesVelocityModule.xMultiplier = xVelocity;
    }

    private float GetParticlesVelocity()
    {
        float xVelocity = 0;

        float currentVelocity = _particlesVelocity;
        float baseSpeed = _vehicle.normalSpeed;
        // With base speed 10, diff 0.5 and max 0.2: target speed 10.25 gives 0.1, 9.75 gives -0.1,
        // and anything beyond ±0.5 clamps to ±0.2.
        if (_targetSpeed > baseSpeed) {
            float upperSpeed = baseSpeed + _absParticlesSpeedDiff;
            xVelocity = _targetSpeed.LerpClamp(baseSpeed, upperSpeed,
                                               0, _absParticlesVelocity);
        } else {
            float lowerSpeed = baseSpeed - _absParticlesSpeedDiff;
            xVelocity = _targetSpeed.LerpClamp(lowerSpeed, baseSpeed,
                                               -_absParticlesVelocity, 0);
        }
        // Half of the previous velocity is kept by default, to soften frame-to-frame jumps.
        _particlesVelocity = Mathf.Lerp(xVelocity, currentVelocity,
                                        _particlesVelocitySmooth);

        return _particlesVelocity;
    }

    #endregion

    #region Events

    private void OnVehicleStateChanged(VehicleState state)
    {
        // When the vehicle crashes, the boss leaves.
        if (state == VehicleState.Crashed) {
            Leave();
        }
    }

    private void Subscribe()
    {
        _vehicle.onStateChanged += OnVehicleStateChanged;
    }

    private void Unsubscribe()
    {
        // Guards the case where Init never ran or the vehicle object is already destroyed.
        if (_vehicle) {
            _vehicle.onStateChanged -= OnVehicleStateChanged;
        }
    }

    #endregion
}
