/*
 * Drives a wheeled vehicle body with physics forces. Each Move refreshes the surface probe, then
 * applies a stabilizing torque, a horizontal speed force and, while hovering, a lift force. A
 * VehicleRidableSurfaceReporter merges ground contact from the body and two wheel reporters, and
 * its enter and exit events set the shared _condition flags and drive the nested WheelEngine,
 * whose frequency sets the engine loop pitch every Update. Init order matters, because the
 * reporter and the probe controller are created before the effects and the engine that use them.
 * Jump, SlamDown, Boost and Hover are one-off actions that add impulses or change the targets Move
 * steers toward.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Components;
using DALRITRO.Utilities.VFX;
using Race;
using Race.Effects;
using SC.Math;

public abstract class BaseWheelVehicleController : BaseVehicleController
{
    private static readonly Vector2 kDefaultMoveDir = Vector2.right;
    private const float kDefaultMoveDirSmoothing = 0.9f;

    [Header("Particles")]
    [SerializeField]
    protected Transform _backWheelBrakeParticlesPlaceholder;
    [SerializeField]
    protected Transform _frontWheelBrakeParticlesPlaceholder;
    [SerializeField]
    protected Transform _rideParticlesPlaceholder;

    [Header("SurfaceReporters")]
    [SerializeField]
    protected SurfaceContactReporter _bodyGroundReporter;
    [SerializeField]
    protected SurfaceContactReporter _backWheelGroundReporter;
    [SerializeField]
    protected SurfaceContactReporter _frontWheelGroundReporter;

    [Header("Wheels")]
    [SerializeField]
    protected Collider2D _backWheelTrigger;
    [SerializeField]
    protected Collider2D _frontWheelTrigger;

    [Header("Stabilization")]
    [SerializeField]
    protected Transform _backSurfaceProbe;
    [SerializeField]
    protected Transform _frontSurfaceProbe;

    [Header("Suspention")]
    [SerializeField]
    protected SpringJoint2D _backSpring;
    [SerializeField]
    protected SpringJoint2D _frontSpring;

    [Header("Other")]
    [SerializeField]
    protected VehicleSlideAudioController _slideAudioController;
    /// <summary>
    /// Weight kept for the previous direction in UpdateSpeed: with 0.9, each step keeps 90% of the
    /// old direction and takes 10% of the new one before renormalizing.
    /// </summary>
    [SerializeField]
    protected float _moveDirSmoothing = kDefaultMoveDirSmoothing;

    protected WheelEngine _engine;
    protected WheelController[] _wheelControllers;
    protected VehicleRidableSurfaceReporter _ridableSurfaceReporter;
    protected SurfaceProbeController _surfaceProbeController;
    protected AutoSurfaceEffectController _rideEffectController;
    protected VehicleJumpEffectController _jumpEffectController;
    /// <summary>
    /// Runs for a short time after each jump. UpdateSpeed applies no force until it is ready, and
    /// when it completes it restores isJumpable if the vehicle is grounded.
    /// </summary>
    protected CooldownTimer _jumpTimer = new CooldownTimer();
    private Tween _engineVolTween;
    /// <summary>
    /// Upper bound for targetHeight, refreshed only by UpdateHovering; it is 0 until that runs.
    /// </summary>
    private float _heightLimit;

    private Vector2 _moveDir = kDefaultMoveDir;

    protected override Engine engine => _engine;

    /// <summary>
    /// Keeps the hover target at least minFrontHeightAboveSurface above the front probe point and
    /// no higher than _heightLimit. With the front point at 2, a minimum of 1 and a limit of 6, a
    /// target of 10 gives 6 and a target of 1 gives 3. If the minimum exceeds the limit,
    /// Mathf.Clamp returns the minimum for lower targets and the limit for all others.
    /// </summary>
    public override float targetHeight
    {
        get
        {
            float minValidHeight = _config.minFrontHeightAboveSurface;
            float minHeight = _surfaceProbeController.frontPoint.y + minValidHeight;
            return Mathf.Clamp(_targetHeight, minHeight, _heightLimit);
        }
    }

    protected BaseWheelVehicleController()
    {
        // Subscribed in the constructor so the callback is wired before any jump can start the
        // timer.
        _jumpTimer.onDone += OnJumperTimer;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The ridable reporter is only released here while the component is enabled;
        // HandleCrash_Alive also releases it.
        if (enabled)
        {
            DeinitRidableSurfaceReporter();
        }

        DeinitSlidingAudio();
        // The propeller events are static, so without this the destroyed instance would stay
        // subscribed.
        UnsubscribeEngineToPropeller();
    }

    protected override void Update()
    {
        base.Update();
        UpdateEngineSound();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Runs in the physics step because it samples the reaction forces of the spring joints.
        UpdateSuspensionSound();
    }

    public override BaseDriverCrashThrowController InstantiateDriverCrashThrowController(GameObject target)
    {
        return target.AddComponent<UsualDriverCrashThrowController>();
    }

    public override void Init(Transform root, VehicleEffectsContainer effects)
    {
        base.Init(root, effects);

        // Order matters: InitEffects needs the surface probe controller, and InitEngineStage2
        // subscribes the engine to the ridable reporter, so both must exist first.
        InitRidableSurfaceReporter();
        InitSurfaceProbeController();
        InitSlidingAudio();
        InitEffects(effects);
        InitEngineStage2();
        InitWheels();
        StartEngineSound();

        SubscribeEngineToPropeller();
    }

    public override void Jump(JumperModificatorPreset preset)
    {
        Vector2 jumpForce = preset.velocity;
        Vector2 devVel = _bodyRigidbody.velocity;
        // Upward velocity is cancelled in full and downward velocity only by upVelocityDamping.
        // With a preset y of 10, rising at 3 gives 7, and falling at -4 with damping 0.5 gives 12.
        float factor = devVel.y;

        if (devVel.y < 0f)
        {
            float respone = preset.upVelocityDamping;
            factor *= respone;
        }

        jumpForce.y -= factor;

        // Multiplying by _totalMass turns the velocity change into an impulse.
        Vector2 force = _totalMass * _jumpFactor * jumpForce;
        _bodyRigidbody.AddForce(force, ForceMode2D.Impulse);

        // The cooldown pauses speed control and keeps jumping blocked until it ends or the vehicle
        // lands.
        _jumpTimer.Run(delay: 0.2f);
        _condition.isJumpable = false;
        _jumpEffectController.Play();

        // Any running duration check is stopped first, so only one runs per jump.
        CoroutineUtility.StopCoroutineSafe(this, ref _jumpCheckCoroutine);
        _jumpCheckCoroutine = StartCoroutine(CheckJumpDurationCoroutine());
    }

    public override void SlamDown(Vector2 velocity)
    {
        Vector2 currVel = _bodyRigidbody.velocity;

        // Only upward velocity is cancelled: a slam of -10 while rising at 3 becomes -13, while
        // falling at -5 it stays -10.
        velocity.y -= Mathf.Max(currVel.y, 0f);

        Vector2 force = _totalMass * velocity;
        _bodyRigidbody.AddForce(force, ForceMode2D.Impulse);

        _cameraController.UnsetConstantHeight(0.1f);
    }

    public override void Boost(float accelerationDuration, float keepDuration)
    {
        base.Boost(accelerationDuration, keepDuration);

        float prevTargetAngle = _targetAngle;
        float targetAngleDuration;

        // isJumpable is true on the ground, so grounded and airborne boosts pick different target
        // angles.
        if (_condition.isJumpable)
        {
            _targetAngle = _config.rideBoostTargetAngle;
            targetAngleDuration = _config.rideBoostTargetAngleDuration;
        }
        else
        {
            _targetAngle = _config.flightBoostTargetAngle;
            targetAngleDuration = _config.flightBoostTargetAngleDuration;
        }

        // The angle captured at call time is restored once the configured duration passes.
        System.Action action = () => _targetAngle = prevTargetAngle;
        StartCoroutine(CoroutineUtility.DelayedAction(action, targetAngleDuration));
    }

    public override void Hover(float height, float takeoffDuration, float keepDuration)
    {
        float effectDuration = takeoffDuration + keepDuration;

        // Find target position
        float posY = transform.position.y;
        // The target starts at the current height, and only a grounded vehicle adds the requested
        // height, so an airborne one holds its altitude.
        _targetHeight = posY;

        // Handle basic height
        if (!_condition.isInAir)
        {
            _targetHeight += height;
        }

        // Handle camera controller
        if (_condition.isFlyable)
        {
            _cameraController.UnsetConstantHeight(0.25f);
            _cameraController.SetOffsetHeight(0.25f, height);
        }

        // Save
        _condition.isHovering = true;

        // Coroutine
        System.Action action1 = () => { _condition.isHovering = false; };
        // isHovering clears after the takeoff and keep durations together, which ends the lift in
        // UpdateHovering.
        StartCoroutine(CoroutineUtility.DelayedAction(action1, effectDuration));

        // Another
        _targetAngle = _config.flightTargetAngle;
        // Absolute mode steers toward the flight angle whatever the surface below.
        _condition.stabilizationMode = VehicleCondition.StabilizationMode.Absolute;
    }

    protected override void HandleCrash_Alive()
    {
        base.HandleCrash_Alive();
        // Ground contact events stop after an alive crash, so landing or leaving surfaces no
        // longer changes the condition flags.
        DeinitRidableSurfaceReporter();
    }

    protected override void InitEngine()
    {
        base.InitEngine();
        // Only constructed here; Init waits for InitEngineStage2, which runs after the reporter it
        // subscribes to has been created.
        _engine = new WheelEngine();
    }

    private void InitEngineStage2()
    {
        _engine.Init(this);
    }

    private void InitWheels()
    {
        // Inactive wheels are included, so every wheel is initialized and can later be detached.
        _wheelControllers = GetComponentsInChildren<WheelController>(true);
        Transform vehicleRoot = root;

        foreach (WheelController wheelController in _wheelControllers)
        {
            wheelController.Init(vehicleRoot);
        }
    }

    protected override void Move()
    {
        // The probe is refreshed first, so all three steps read this physics step's surface data.
        _surfaceProbeController.Update();

        UpdateStabilization();
        UpdateSpeed();
        UpdateHovering();
    }

    private void InitEffects(VehicleEffectsContainer effectsContainer)
    {
        Transform parent = transform.parent;

        var jumpEffectPrefabs = VehicleHelper.ExtractEffects(effectsContainer, VehicleEffectsType.Jump);
        var rideEffectPrefabs = VehicleHelper.ExtractEffects(effectsContainer, VehicleEffectsType.Ride);
        var brakeEffectPrefabs = VehicleHelper.ExtractEffects(effectsContainer, VehicleEffectsType.Brake);

        InitJumpEffect(jumpEffectPrefabs, parent);
        // The body reporter drives the ride effect, and each wheel reporter drives its own brake
        // effect at its placeholder.
        InitGroundEffects(_bodyGroundReporter, rideEffectPrefabs, _rideParticlesPlaceholder, out _rideEffectController);
        InitGroundEffects<SemiAutoSurfaceEffectController>(_backWheelGroundReporter, brakeEffectPrefabs, _backWheelBrakeParticlesPlaceholder);
        InitGroundEffects<SemiAutoSurfaceEffectController>(_frontWheelGroundReporter, brakeEffectPrefabs, _frontWheelBrakeParticlesPlaceholder);
    }

    private void InitRidableSurfaceReporter()
    {
        SurfaceContactReporter[] reporters = { _bodyGroundReporter, _backWheelGroundReporter, _frontWheelGroundReporter };

        _ridableSurfaceReporter = new VehicleRidableSurfaceReporter(reporters);
        _ridableSurfaceReporter.onEnter += OnEnterRidableSurface;
        _ridableSurfaceReporter.onExit += OnExitRidableSurface;
    }

    private void InitSlidingAudio()
    {
        _slideAudioController.Init();
    }

    private void InitSurfaceProbeController()
    {
        _surfaceProbeController = new SurfaceProbeController(transform, _backSurfaceProbe, _frontSurfaceProbe, Race.Consts.LayerMasks.AllGroundSurface, "Surface");
    }

    private void DeinitRidableSurfaceReporter()
    {
        _ridableSurfaceReporter.onEnter -= OnEnterRidableSurface;
        _ridableSurfaceReporter.onExit -= OnExitRidableSurface;
        _ridableSurfaceReporter.Dispose();
    }

    private void DeinitSlidingAudio()
    {
        _slideAudioController.Clear();
    }

    private T InitGroundEffects<T>(SurfaceContactReporter reporter, Dictionary<SurfaceParticlesType, GameObject> effectPrefabs, Transform parent) where T : BaseSurfaceEffectController
    {
        var instances = SurfaceEffectHelper.InstantiateEffectObjects(effectPrefabs, parent);
        // The controller is added to the placeholder's GameObject and initialized before it is
        // linked to the reporter and the spawned effect instances.
        T controller = parent.gameObject.AddComponent<T>();
        controller.Init();
        controller.Link(reporter, instances);
        return controller;
    }

    private void InitGroundEffects<T>(SurfaceContactReporter reporter, Dictionary<SurfaceParticlesType, GameObject> effectPrefabs, Transform parent, out T controller) where T : BaseSurfaceEffectController
    {
        controller = InitGroundEffects<T>(reporter, effectPrefabs, parent);
    }

    private void InitJumpEffect(Dictionary<SurfaceParticlesType, GameObject> effectPrefabs, Transform parent)
    {
        var instances = SurfaceEffectHelper.InstantiateEffectObjects(effectPrefabs, parent);
        _jumpEffectController = new VehicleJumpEffectController(_bodyGroundReporter, _surfaceProbeController, instances);
    }

    private void UpdateSpeed()
    {
        bool isCorrectSurface = _surfaceProbeController.success;
        bool isHovering = _condition.isHovering;

        // Speed is controlled only after the jump cooldown, while the vehicle is ridable and
        // controllable, and only over a probed surface or while hovering.
        if (_jumpTimer.isReady &&_condition.isRidable && _condition.isControllable && _condition.isSpeedControllable && (isCorrectSurface || isHovering))
        {
            Vector2 newMoveDir;

            if (isHovering)
            {
                newMoveDir = kDefaultMoveDir;
            }
            else
            {
                newMoveDir = _surfaceProbeController.surfaceDir;
            }

            // Smoothing keeps the push direction from jumping when the surface slope changes.
            _moveDir = Vector2.Lerp(newMoveDir, _moveDir, _moveDirSmoothing).normalized;

            float targetSpeed = _targetSpeed * _targetSpeedFactor;
            float currSpeed = _bodyRigidbody.velocity.x;
            // Only the x part of the direction is used, and the force closes the gap between the
            // slope-scaled target speed and the current horizontal speed in one physics step. With
            // mass 100, target 10, direction x 0.8, current speed 5 and a step of 0.02, the gap is
            // 3 and the force is 15000.
            float deltaSpeed = targetSpeed * _moveDir.x - currSpeed;
            float forceX = _totalMass * deltaSpeed / Time.fixedDeltaTime;
            Vector2 force = new Vector2(forceX, 0.0f);

            _bodyRigidbody.AddForceAtPosition(force, _forcePoint.position);
        }
    }

    private void UpdateHovering()
    {
        if (_condition.isHovering && _condition.isFlyable && _condition.isControllable)
        {
            float strictness = _config.hoverFactor;
            // _heightLimit is refreshed below before targetHeight reads it, because targetHeight
            // clamps to it.
            float predictionTime = _config.heightPredictionTime;

            // Find gravity force
            Vector2 gravityForce = _bodyRigidbody.gravityScale * Physics2D.gravity;

            // Find height limit
            _heightLimit = _surfaceProbeController.middlePoint.y + _config.hoverHeightAboveSurfaceLimit;

            // Find height anti-gravity force
            Vector2 inverseGravityForce = -_totalMass * gravityForce;

            // Find predicted current height
            Vector2 currVelocity = _bodyRigidbody.velocity;
            // Height is extrapolated by heightPredictionTime, so rising at 2 with a prediction of
            // 0.5 counts as 1 above the current height.
            float currPredictedHeight = transform.position.y + predictionTime * currVelocity.y;

            // Find delta height
            float prevDeltaHeight = targetHeight - currPredictedHeight;

            // Result
            float hoverVelocityY = _totalMass * prevDeltaHeight * strictness / Time.fixedDeltaTime;
            // The lift is proportional to the remaining height gap, scaled by hoverFactor and
            // divided by the step: mass 100, gap 0.5, factor 0.1 and step 0.02 give 250.
            Vector2 hoverVelocity = new Vector2(0f, hoverVelocityY);
            // gravityScale times Physics2D.gravity is an acceleration, so the negated mass-scaled
            // term cancels the weight for _totalMass, and only the height error moves the body.
            Vector2 totalVelocity = inverseGravityForce + hoverVelocity;

            // After this, isRidable is forced to true; Move runs UpdateSpeed before this method,
            // so the flag lets speed control push on the next step.
            _bodyRigidbody.AddForce(totalVelocity);

            // Assume that vehicle is ridable in any case
            _condition.isRidable = true;
        }
    }

    private void UpdateStabilization()
    {
        switch (_condition.stabilizationMode)
        {
            case VehicleCondition.StabilizationMode.Surface:
                // Surface mode acts only while the probes find ground within the upper end of
                // heightRange; None mode leaves orientation alone.
                if (_surfaceProbeController.isInRange(_config.heightRange.max))
                {
                    float surfaceAngle = _surfaceProbeController.surfaceAngle;
                    // surfaceAngle is in radians, so it is converted to degrees before being
                    // combined with the target angle.
                    float deltaAngle = _targetAngle + surfaceAngle * Mathf.Rad2Deg;
                    UpdateOrientation(deltaAngle, true);
                }
                break;

            case VehicleCondition.StabilizationMode.Absolute:
                UpdateOrientation(_targetAngle, false);
                break;
        }
    }

    protected void DetachWheels()
    {
        float fallTroughDelay = _config.detachWheelFallTroughDelay;
        Vector2 velocity = _bodyRigidbody.velocity;

        for (int i = 0, size = _wheelControllers.Length; i < size; i++)
        {
            // Each wheel starts from the body's current velocity plus randomWheelDetachVelocity,
            // which is read once per wheel.
            Vector2 wheelVelocity = velocity + _config.randomWheelDetachVelocity;
            _wheelControllers[i].Detach(wheelVelocity, fallTroughDelay, _config.detachWheelMaterial);
        }
    }

    private bool UpdateOrientation(float targetAngle, bool isHeightDependent)
    {
        bool result = false;
        float deltaTime = Time.fixedDeltaTime;
        float rotation = _bodyRigidbody.rotation.WrapPosNeg180();
        // Rotation is extrapolated by anglePredictionTime using the current angular velocity.
        float predictedRotation = _bodyRigidbody.angularVelocity * _config.anglePredictionTime + rotation;
        // Wrapping to ±180 takes the short way round: at 170 with a target of -170, the error is
        // 20, not -340.
        float deltaAngle = (targetAngle - predictedRotation).WrapPosNeg180();

        FloatRange angleIgnore = _config.angleIgnore;

        // Errors inside angleIgnore are a dead zone, so no torque is applied and false is
        // returned.
        if (!angleIgnore.Contains(deltaAngle))
        {
            FloatRange angleLimit = _config.angleLimit;

            float liaLimit;
            float liaMaxLimit;

            // The sign of the error picks which side of the dead-zone and limit ranges is used.
            if (deltaAngle >= 0f)
            {
                liaLimit = angleIgnore.max;
                liaMaxLimit = angleLimit.max;
            }
            else
            {
                liaLimit = angleIgnore.min;
                liaMaxLimit = angleLimit.min;
            }

            FloatRange absAngleChange = _config.absAngleChange;

            // Larger errors, from the dead-zone edge out to angleLimit, allow a larger correction
            // rate from absAngleChange.
            float absAngleChangeCap = deltaAngle.LerpClamp(liaLimit, liaMaxLimit, absAngleChange.min, absAngleChange.max);
            float rawImpulseFactor = _config.impulseFactor;

            if (isHeightDependent)
            {
                FloatRange heightRange = _config.heightRange;
                // The factor is derived from middleHeight across heightRange, going from
                // impulseFactor toward 0.
                rawImpulseFactor = _surfaceProbeController.middleHeight.LerpClamp(heightRange.min, heightRange.max, _config.impulseFactor, 0f);
            }

            float raw = deltaAngle / deltaTime * rawImpulseFactor;

            absAngleChangeCap *= deltaTime;

            // The desired rate is clamped to the cap for one step and converted to radians. For
            // example, an error of 30 over 0.02 with factor 0.1 gives 150, which is clamped to a
            // cap of 200 times 0.02 = 4.
            float baseImpulse = Mathf.Clamp(raw, -absAngleChangeCap, absAngleChangeCap) * Mathf.Deg2Rad;
            // Scaling by inertia makes the impulse produce that change in angular velocity
            // whatever the body's inertia.
            float impulse = _bodyRigidbody.inertia * baseImpulse;

            _bodyRigidbody.AddTorque(impulse, ForceMode2D.Impulse);
            result = true;
        }

        return result;
    }

    private void StartEngineSound()
    {
        // The loop starts silent and fades up to _engineLoopMaxVolume after the preset delay; the
        // start sound is optional.
        _engineLoopSource.volume = 0f;
        _engineLoopSource.Play();
        _engineLoopSource.DOFade(_engineLoopMaxVolume, _audioPreset.engineLoopFadeInDuration).SetDelay(_audioPreset.engineLoopFadeInDelay);

        if (null != _engineStartSource)
        {
            _engineStartSource.Play();
        }
    }

    private void UpdateEngineSound()
    {
        _engineLoopSource.pitch = _engine.freq;
    }

    private void UpdateSuspensionSound()
    {
        // Reaction forces are sampled only while at least one source is idle; otherwise the value
        // stays 0.
        float reactionForceSqrMagnitude = 0f;
        bool isLowSuspenssionSoundPlaying = _lowSuspensionSource.isPlaying;
        bool isHightSuspenssionSoundPlaying = _highSuspensionSource.isPlaying;

        if (!isHightSuspenssionSoundPlaying || !isLowSuspenssionSoundPlaying)
        {
            float bSqrMagnitude = _backSpring.reactionForce.sqrMagnitude;
            float fSqrMagnitude = _frontSpring.reactionForce.sqrMagnitude;

            // The stronger spring decides, and squared magnitudes are compared against squared
            // thresholds to skip square roots.
            reactionForceSqrMagnitude = Mathf.Max(bSqrMagnitude, fSqrMagnitude);
        }

        // Fraction of health left: damage 30 of 100 gives 0.7, which picks each threshold from its
        // range.
        float currDamage = 1f - (float)_damageHandler.damage / (float)_damageHandler.maxDamage;

        if (!isLowSuspenssionSoundPlaying)
        {
            float reactionForceThreshold = _audioPreset.lowSuspensionForceThreshold.LerpClamp(currDamage);

            if (reactionForceSqrMagnitude > reactionForceThreshold * reactionForceThreshold)
            {
                // A random clip is chosen only when the source is idle, so a playing sound is
                // never cut off.
                _lowSuspensionSource.clip = _audioPreset.lowSuspensionSoundContainer.randomClip;
                _lowSuspensionSource.Play();
            }
        }

        if (!isHightSuspenssionSoundPlaying)
        {
            float reactionForceThreshold = _audioPreset.highSuspensionForceThreshold.LerpClamp(currDamage);

            if (reactionForceSqrMagnitude > reactionForceThreshold * reactionForceThreshold)
            {
                _highSuspensionSource.clip = _audioPreset.highSuspensionSoundContainer.randomClip;
                _highSuspensionSource.Play();
            }
        }
    }

    private void SetConstantHeightCamera()
    {
        _cameraController.SetConstantHeight(0.25f);
    }

    private void CancelConstantHeightCamera()
    {
        _cameraController.UnsetConstantHeight(0.25f);
    }

    private void SubscribeEngineToPropeller()
    {
        PropellerModificator.onUse += OnPropellerUse;
        PropellerModificator.onUnuse += OnPropellerUnuse;
    }

    private void UnsubscribeEngineToPropeller()
    {
        PropellerModificator.onUse -= OnPropellerUse;
        PropellerModificator.onUnuse -= OnPropellerUnuse;
    }

    private void OnJumperTimer()
    {
        // Jumping is only re-enabled here if the vehicle is on the ground when the cooldown ends;
        // otherwise landing does it.
        if (!_condition.isInAir)
        {
            _condition.isJumpable = true;
        }
    }

    private void OnPropellerUse()
    {
        // The previous fade is killed first, so two tweens never fight over the volume.
        TweenUtility.KillSafe(_engineVolTween, false);
        _engineVolTween = _engineLoopSource.DOFade(0f, _audioPreset.enginePropellerFadeDuration);
    }

    private void OnPropellerUnuse()
    {
        TweenUtility.KillSafe(_engineVolTween, false);
        _engineVolTween = _engineLoopSource.DOFade(_engineLoopMaxVolume, _audioPreset.enginePropellerFadeDuration);
    }

    private void OnEnterSliding(BaseSurface surface)
    {
        // Slide audio is only driven while crashed, and only on surfaces that emit particles.
        if (VehicleState.Crashed == _state || VehicleState.Crashed_Alive == _state)
        {
            if (SurfaceHelper.IsParticleEmittable(surface))
            {
                _slideSource.Play();
            }
        }
    }

    private void OnExitSliding(BaseSurface surface)
    {
        if (VehicleState.Crashed == _state || VehicleState.Crashed_Alive == _state)
        {
            if (SurfaceHelper.IsParticleEmittable(surface))
            {
                _slideSource.Stop();
            }
        }
    }

    private void OnEnterRidableSurface()
    {
        CancelConstantHeightCamera();

        _condition.isInAir = false;
        _condition.isRidable = true;
        _condition.isJumpable = true;
        _condition.isBrakable = true;
        _condition.stabilizationMode = VehicleCondition.StabilizationMode.Surface;

        // A running boost keeps its target angle; otherwise landing levels the target to 0.
        if (!_condition.isSpeedBoosted)
        {
            _targetAngle = 0f;
        }
        if (_jumpTimer.isRunning)
        {
            _jumpTimer.Stop();
        }

        RiseOnRidableSurface(true);
    }

    private void OnExitRidableSurface()
    {
        _condition.isInAir = true;
        _condition.isRidable = false;
        _condition.isJumpable = false;
        _condition.isBrakable = false;

        // A None mode is kept as it is; otherwise hovering switches to Absolute and any other case
        // stays on Surface.
        if (VehicleCondition.StabilizationMode.None != _condition.stabilizationMode)
        {
            _condition.stabilizationMode = _condition.isHovering ?
                VehicleCondition.StabilizationMode.Absolute : VehicleCondition.StabilizationMode.Surface;
        }

        // Only Jump starts this timer, so leaving the ground while it runs holds the camera
        // height, and landing releases it.
        if (_jumpTimer.isRunning)
        {
            SetConstantHeightCamera();
        }

        RiseOnRidableSurface(false);
    }

    /// <summary>
    /// Engine frequency is the sum of a speed part, recomputed only while ridable, and an
    /// off-surface part. The off-surface part is tweened up to engineOffSurfaceMaxFreq after
    /// leaving the ground and back to 0 after landing.
    /// </summary>
    protected class WheelEngine : Engine<BaseWheelVehicleController>
    {
        private float _speedFreq = 1f;
        private float _offSurfaceFreq = 0f;

        private Tween _offSurfaceTween = null;

        public override void Init(BaseWheelVehicleController owner)
        {
            base.Init(owner);
            _owner._ridableSurfaceReporter.onEnter += OnEnterRidableSurface;
            _owner._ridableSurfaceReporter.onExit += OnExitRidableSurface;
        }

        public override void Clear()
        {
            base.Clear();
            _owner._ridableSurfaceReporter.onEnter -= OnEnterRidableSurface;
            _owner._ridableSurfaceReporter.onExit -= OnExitRidableSurface;
        }

        public override void Update()
        {
            if (_owner._condition.isRidable)
            {
                const int kVec2XIndex = 0;
                const int kVec2YIndex = 1;

                Vector2 currVelocity = _owner._bodyRigidbody.velocity;
                float velY = currVelocity[kVec2YIndex];
                FloatRange engineVertSpeedLimit = _config.engineVertSpeedLimit;
                FloatRange engineVertSpeedFreq = _config.engineVertSpeedFreq;

                // Vertical and horizontal speed are each mapped through their limit and frequency
                // ranges, and their product is the speed part.
                float freqFactorY = MathExt.LerpClamp(velY, engineVertSpeedLimit, engineVertSpeedFreq);

                float velX = currVelocity[kVec2XIndex];
                FloatRange engineHorSpeedLimit = _config.engineHorSpeedLimit;
                FloatRange engineHorSpeedFreq = _config.engineHorSpeedFreq;

                float freqFactorX = MathExt.LerpClamp(velX, engineHorSpeedLimit, engineHorSpeedFreq);

                _speedFreq = freqFactorY * freqFactorX;
            }

            // In the air the speed part keeps its last value while the off-surface part grows.
            _freq = _speedFreq + _offSurfaceFreq;
        }

        private void OnEnterRidableSurface()
        {
            // The part falls at a constant rate: an off-surface part of 3 with a decrease speed of
            // 6 takes 0.5 seconds.
            float duration = _offSurfaceFreq / _config.engineOffSurfaceFreqDecSpeed;

            TweenUtility.KillSafe(_offSurfaceTween, false);

            // At 0 there is nothing to tween, but the old tween has still been killed.
            if (duration > 0f)
            {
                _offSurfaceTween = DOTween.To(() => _offSurfaceFreq, x => _offSurfaceFreq = x, 0f, duration);
            }
        }

        private void OnExitRidableSurface()
        {
            float maxFreq = _config.engineOffSurfaceMaxFreq;
            float prevFreq = maxFreq - _offSurfaceFreq;
            // Only the remaining distance to the maximum is tweened: max 4, current 1 and speed 2
            // give 1.5 seconds.
            float duration = prevFreq / _config.engineOffSurfaceFreqIncSpeed;

            TweenUtility.KillSafe(_offSurfaceTween, false);

            if (duration > 0f)
            {
                _offSurfaceTween = DOTween.To(() => _offSurfaceFreq, x => _offSurfaceFreq = x, maxFreq, duration);
            }
        }
    }
}
