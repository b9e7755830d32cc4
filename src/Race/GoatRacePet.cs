/*
 * World pet that runs beside the race vehicle. RunInternal starts MainCoroutine, which places the
 * goat at the left camera edge. Each frame it then updates animation speed, target, state, desired
 * horizontal speed, slope rotation, trigger detection, scheduled actions and galloping, in that
 * order. FixedUpdate writes that speed into the rigidbody unless the goat is airborne or jumping.
 * The state goes from Approaching to Following on reaching the vehicle, in and out of Thrusted
 * through scheduled thrusts, to Fallen when the activities report work done, and to Leaving then
 * Off when time runs out or the pet is cancelled.
 */
using System.Collections;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class GoatRacePet : BaseWorldRacePet, IRecyclable
    {
        [SerializeField] private GoatRacePetPreset _preset;
        [SerializeField] private Animator _animator;
        [SerializeField] private Rigidbody2D _body;
        [SerializeField] private Transform _rotationRoot;
        /// <summary>
        /// Initialised with this pet; Recycle sets the state to Off, which ends MainCoroutine.
        /// </summary>
        [SerializeField] private RecyclerSlave _recycleSlave;

        [Header("Movement")]
        [SerializeField] private Transform _backSurfaceProbe;
        [SerializeField] private Transform _frontSurfaceProbe;
        [SerializeField] private SurfaceContactReporter _surfaceReporter;

        [Header("Ramming")]
        [SerializeField] private GoatRacePetHorns _horns;
        [SerializeField] private ParticleSystem _hitParticles;

        [Header("Surface effects")]
        [SerializeField] private RacePetStepSurfaceEffectController[] _runSurfaceEffects;
        [SerializeField] private RacePetStepSurfaceEffectController _jumpSurfaceEffects;
        [SerializeField] private AutoSurfaceEffectController _slideSurfaceEffects;

        [Header("Audio")]
        [SerializeField] private BaseAudioClipPlayer _talkPlayer;

        private WunderCameraAnchors _cameraAnchors;
        private SurfaceProbeController _surfaceProbeController;

        /// <summary>
        /// Snapshot of the transform taken at the start of every MainCoroutine frame, and read by
        /// the target, movement, action and gallop steps.
        /// </summary>
        private Vector2 _selfPosition;

        /// <summary>
        /// Target and its finite-difference velocity come from UpdateTarget; only the x part of
        /// _acceleration is ever written.
        /// </summary>
        private Vector2 _targetPosition;
        private Vector2 _velocity;
        private Vector2 _acceleration;
        private Vector2 _targetVelocity;

        /// <summary>
        /// Callbacks are wired in the constructor: gallop stops galloping, short thrust returns to
        /// Following, work reports to the activities, and jump clears the jumping flag when
        /// grounded.
        /// </summary>
        private readonly CooldownTimer _gallopTimer = new CooldownTimer();
        private readonly CooldownTimer _shortThrustTimer = new CooldownTimer();
        private readonly CooldownTimer _workTimer = new CooldownTimer();
        private readonly CooldownTimer _jumpTimer = new CooldownTimer();

        private GoatRacePetJumpAction _jumpAction;
        private GoatRacePetThrustAction _shortThrustAction;
        /// <summary>
        /// Long thrusts are two separately scheduled actions: the start enters Thrusted with
        /// Thrust.Long and the end returns to Following.
        /// </summary>
        private FerretRacePetThrustAction _longThrustEndAction;
        private FerretRacePetThrustAction _longThrustStartAction;


        /// <summary>
        /// Written only through the isJumping setter, which keeps the animator's IsHovering bool in
        /// step.
        /// </summary>
        private bool _isJumping;
        /// <summary>
        /// Set on any surface contact, and cleared when contacts drop to zero.
        /// </summary>
        private bool _canJump;
        private bool _isInAir;

        /// <summary>
        /// Recomputed on every read so it follows the camera; for example a right anchor at x 20
        /// with leaveOffset 5 gives x 25.
        /// </summary>
        private Vector2 leavePosition
        {
            get
            {
                var position = (Vector2)_cameraAnchors[WunderCamera.Anchor.Right];
                position.x += _preset.leaveOffset;

                return position;
            }
        }

        private int _stepPlayerIndex;

        /// <summary>
        /// Number of surfaces touched right now; the goat counts as airborne only when this returns
        /// to zero, so crossing adjoining colliders keeps it grounded.
        /// </summary>
        private int _surfaceContactCounter;

        private State _state = State.Off;
        /// <summary>
        /// Lets UpdateTarget spot a state change and suppress the jump in target velocity it would
        /// cause.
        /// </summary>
        private State _prevTargetState = State.Off;

        /// <summary>
        /// Desired horizontal speed, integrated in UpdateMovement and applied to the body in
        /// FixedUpdate.
        /// </summary>
        private float _speed;
        private float _targetDistance;
        /// <summary>
        /// Smoothed rotation angle in degrees, wrapped into the plus-or-minus 180 range.
        /// </summary>
        private float _prevAngle;

        private Thrust _thrust;

        private bool isJumping
        {
            set
            {
                if (_isJumping != value)
                {
                    _isJumping = value;
                    _animator.SetBool(kIsHoveringBoolHash, _isJumping);
                }
            }
        }

        private static readonly Vector3 kVector3Right = Vector3.right;
        private static readonly Vector3 kVector3Forward = Vector3.forward;

        private static readonly int kDefaultStateHash = Animator.StringToHash("Running");

        private static readonly int kIsGallopingBoolHash = Animator.StringToHash("IsGalloping");
        private static readonly int kIsHoveringBoolHash = Animator.StringToHash("IsHovering");

        private static readonly int kStopTriggerHash = Animator.StringToHash("Stop");

        private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");

        /// <summary>
        /// Static, so every goat shares this buffer; at most 32 hits are examined per scan.
        /// </summary>
        private static readonly IdentityTriggerHit[] _identityTriggerHits = new IdentityTriggerHit[32];

        protected GoatRacePet()
        {
            _petName = PetName.Goat;

            _jumpTimer.onDone += OnJumpTimer;
            _workTimer.onDone += OnWorkTimer;
            _shortThrustTimer.onDone += OnThrustTimer;
            _gallopTimer.onDone += OnGallopTimer;

            _jumpAction = new GoatRacePetJumpAction(Jump);
            _shortThrustAction = new GoatRacePetThrustAction(DoShortThrust);
            _longThrustEndAction = new FerretRacePetThrustAction(EndLongThrust);
            _longThrustStartAction = new FerretRacePetThrustAction(StartLongThrust);
        }

        /// <summary>
        /// The reporter null check lets teardown proceed when the reporter is already gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            UnsubscribeSurfaceReporter();
            UnsubscribeVehicle();
        }

        /// <summary>
        /// The probe controller runs every physics step while active. Velocity is left to physics
        /// while airborne or jumping, so jump impulses and gravity are not overwritten.
        /// </summary>
        private void FixedUpdate()
        {
            if (_state == State.Off) return;

            _surfaceProbeController.Update();

            if (_isInAir || _isJumping)
            {
                return;
            }

            UpdateVelocity();
        }

        protected override void SetBasePreset()
        {
            _basePreset = _preset;
        }

        /// <summary>
        /// After the base cancellation the goat runs off to leavePosition rather than stopping.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();

            Leave();
        }

        /// <summary>
        /// Activities report work done as Fall and time done as Leave, and horns report rams as
        /// OnRam. Camera and vehicle are captured here because Appear, UpdateTarget and
        /// leavePosition read them.
        /// </summary>
        protected override void InitInternal(RacePetController petController)
        {
            base.InitInternal(petController);

            _activities.Init(OnWorkDone, OnTimeDone);

            _recycleSlave.Init(this);

            _horns.Init(OnRam);

            CaptureCamera();
            CaptureVehicle();

            InitSurfaceProbeController();
            InitSurfaceEffects(petController);

            SubscribeSurfaceReporter();
            SubscribeVehicle();
        }

        protected override void RunInternal()
        {
            StartCoroutine(MainCoroutine());
        }

        private void SetRunningState()
        {
            _horns.isActive = true;
            _slideSurfaceEffects.isActive = false;
            _body.angularDrag = _preset.runningAngularDrag;
            _state = State.Approaching;
        }

        /// <summary>
        /// Deactivating the game object also stops its coroutines, including any FallCoroutine
        /// still waiting.
        /// </summary>
        private void ResetState()
        {
            _isRunning = false;

            AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash, float.NegativeInfinity);
            _gameObject.SetActive(false);
            _activities.Stop();
        }

        /// <summary>
        /// Order matters: the target is refreshed before the state check so the distance is
        /// current, the state before movement so the right MoveData is chosen, and detection before
        /// actions so new schedules are checked the same frame. The loop ends once the state is
        /// Off.
        /// </summary>
        private IEnumerator MainCoroutine()
        {
            SetRunningState();
            // Activities start only after the goat has first reached Following.
            StartCoroutine(ActivityCoroutine());
            Appear();

            while (_state != State.Off)
            {
                // Can be zero while the game is paused; the animation and movement steps return
                // early then.
                var dt = Time.deltaTime;

                _selfPosition = _transform.position;

                UpdateAnimationSpeed(dt);
                UpdateTarget(dt);
                UpdateState();
                UpdateMovement(dt);
                UpdateRotation(dt);
                UpdateIdentityDetection();
                UpdateActions();
                UpdateGallop();

                yield return null;
            }

            ResetState();
        }

        private IEnumerator ActivityCoroutine()
        {
            while (_state != State.Following)
            {
                yield return null;
            }

            _activities.Run();
        }

        /// <summary>
        /// Starts at the left camera anchor plus startOffset and samples the ground there, skipping
        /// the surfaces SurfaceFilter rejects. The negated reporter offset makes the reporter, not
        /// the pivot, sit on the sampled point.
        /// </summary>
        private void Appear()
        {
            var offset = (Vector2)(-_surfaceReporter.transform.localPosition);
            var position = (Vector2)_cameraAnchors[WunderCamera.Anchor.Left];
            position.x += _preset.startOffset;

            SurfaceHelper.Sample(ref position, SurfaceFilter, true);

            _transform.position = position + offset;
        }

        /// <summary>
        /// The target becomes leavePosition, and UpdateState switches to Off once within
        /// targetThreshold.
        /// </summary>
        private void Leave()
        {
            _state = State.Leaving;
        }

        /// <summary>
        /// Fallen skips movement and velocity updates, so the body coasts and slides under physics.
        /// Fallen angular drag applies, and the Stop trigger fires once the goat is grounded.
        /// </summary>
        private void Fall()
        {
            _horns.isActive = false;
            _activities.Stop();
            _slideSurfaceEffects.isActive = true;
            _body.angularDrag = _preset.fallenAngularDrag;
            _state = State.Fallen;

            StartCoroutine(FallCoroutine());
        }

        private IEnumerator FallCoroutine()
        {
            while (_isInAir)
            {
                yield return null;
            }

            _animator.SetTrigger(kStopTriggerHash);
        }

        /// <summary>
        /// Predicts the target and itself predictionTime ahead, then steers _speed from the
        /// horizontal gap. With no valid MoveData for Fallen or Off it returns without touching
        /// _speed.
        /// </summary>
        private void UpdateMovement(float dt)
        {
            var moveData = new GoatRacePetPreset.MoveData();

            switch (_state)
            {
                case State.Approaching:
                    moveData = _preset.approachMoveData;
                    break;
                case State.Following:
                    moveData = _preset.followMoveData;
                    break;
                case State.Thrusted:
                    switch (_thrust)
                    {
                        case Thrust.Short:
                            moveData = _preset.shortThrustMoveData;
                            break;
                        case Thrust.Long:
                            moveData = _preset.longThrustMoveData;
                            break;
                    }

                    break;
                case State.Leaving:
                    moveData = _preset.leaveMoveData;
                    break;
                case State.Fallen:
                case State.Off:
                    return;
            }

            // Skipped on a zero frame to avoid integrating with no elapsed time.
            if (dt <= 0f)
            {
                return;
            }

            var predictionTime = moveData.predictionTime;
            var predictedTargetPosition = _targetPosition + _targetVelocity * predictionTime;

            var predictedSelfPosition = _selfPosition;
            // The predicted self position adds both the body velocity and _speed along x.
            predictedSelfPosition += _body.velocity * predictionTime;
            predictedSelfPosition.x += _speed * predictionTime;

            var toTargetDirection = predictedTargetPosition - predictedSelfPosition;

            if (toTargetDirection.x >= 0.0f)
            {
                var refRange = moveData.xPosRefDistanceRange;

                // A gap beyond the range, or a near-zero speed, asks for infinite acceleration,
                // which the clamp turns into the range maximum and which avoids dividing by zero
                // speed.
                if (toTargetDirection.x >= refRange.max || Mathf.Approximately(_speed, 0f))
                {
                    _acceleration.x = float.PositiveInfinity;
                }
                else
                {
                    // Example: gap 2, range 1 to 5, target x velocity 10, max speed 20 gives
                    // target speed 12.5. At speed 10 with maxAccelerationTime 0.5 the time is
                    // max(0.2, 0.5) = 0.5, so acceleration is 2.5 / 0.5 = 5.
                    var targetSpeed = MathExt.LerpClamp(toTargetDirection.x, refRange.min, refRange.max, _targetVelocity.x, moveData.xSpeedRange.max);

                    var minDt = Mathf.Max(moveData.maxAccelerationTime, dt);
                    var timeToTarget = Mathf.Max(toTargetDirection.x / _speed, minDt);

                    var diff = targetSpeed - _speed;

                    _acceleration.x = diff / timeToTarget;
                }

                _acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);

                _speed += _acceleration.x * dt;
            }
            else
            {
                var refRange = moveData.xNegRefDistanceRange;

                if (toTargetDirection.x <= refRange.min || Mathf.Approximately(_speed, 0))
                {
                    _acceleration.x = float.NegativeInfinity;
                }
                else
                {
                    // Behind the target, speed is blended from the minimum speed at the far end up
                    // to the target's own x velocity near it.
                    var targetSpeed = MathExt.LerpClamp(toTargetDirection.x, refRange.min, refRange.max, moveData.xSpeedRange.min, _targetVelocity.x);

                    var minDt = Mathf.Max(moveData.maxAccelerationTime, dt);
                    // For positive speed the negative gap makes this quotient negative, so the
                    // time falls back to minDt.
                    var timeToTarget = Mathf.Max(toTargetDirection.x / _speed, minDt);

                    var diff = targetSpeed - _speed;

                    // Capped at zero so a goat ahead of its target can only slow down.
                    diff = Mathf.Min(diff, 0);

                    _acceleration.x = diff / timeToTarget;
                }

                _acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);

                _speed += _acceleration.x * dt;
            }

            _speed = moveData.xSpeedRange.Clamp(_speed);
        }

        private void UpdateRotation(float dt)
        {
            // Frame-rate independent smoothing: with smoothing 0.01 and dt 0.02 the influence is
            // about 1 - 0.912 = 0.088 of the way to the surface angle per step.
            var influance = 1f - Mathf.Pow(_preset.angleSmoothing, dt);

            var angle = _surfaceProbeController.surfaceAngle * Mathf.Rad2Deg;
            var rotation = Quaternion.AngleAxis(Mathf.Lerp(_prevAngle, angle, influance), kVector3Forward);
            _rotationRoot.rotation = rotation;

            // Read back from the transform and wrapped so the next Lerp starts from a normalised
            // angle rather than the 0 to 360 range of eulerAngles.
            _prevAngle = _rotationRoot.eulerAngles.z.WrapPosNeg180();
        }

        private void UpdateVelocity()
        {
            if (_state == State.Fallen || _state == State.Off)
            {
                return;
            }

            var velocity = _body.velocity;
            // Only x is replaced; y is left to gravity and collisions.
            velocity.x = _speed;

            _body.velocity = velocity;
        }

        /// <summary>
        /// Approaching and Following aim at the vehicle plus normalVehicleOffset, and short thrusts
        /// use a different offset. Leaving aims at leavePosition, and Fallen and Off keep the
        /// previous target.
        /// </summary>
        private void UpdateTarget(float dt)
        {
            var prevTargetPosition = _targetPosition;

            switch (_state)
            {
                case State.Approaching:
                    _targetPosition = _vehicleTransform.position;
                    _targetPosition.x += _preset.normalVehicleOffset;
                    break;
                case State.Following:
                    _targetPosition = _vehicleTransform.position;
                    _targetPosition.x += _preset.normalVehicleOffset;
                    break;
                case State.Thrusted:
                    if (_thrust == Thrust.Long)
                    {
                        var petPositionWithOffset = _transform.position.x + _preset.selfDriveOffset;
                        _targetPosition = _vehicleTransform.position;
                        _targetPosition.x += _preset.longThrustedVehicleOffset;
                        // A long thrust never aims behind the goat's own x plus selfDriveOffset,
                        // so it keeps driving forward past the vehicle.
                        _targetPosition.x = Mathf.Max(_targetPosition.x, petPositionWithOffset);
                    }
                    else
                    {
                        _targetPosition = _vehicleTransform.position;
                        _targetPosition.x += _preset.shortThrustedVehicleOffset;
                    }

                    break;
                case State.Leaving:
                    _targetPosition = leavePosition;
                    break;
            }

            // On a state change the previous target is reset to the new one, so an offset switch
            // from 3 to 8 at dt 0.02 does not give a 250 units per second velocity spike.
            if (_prevTargetState != _state)
            {
                prevTargetPosition = _targetPosition;
            }

            if (dt > 0)
            {
                _targetVelocity = (_targetPosition - prevTargetPosition) / dt;
            }

            // Horizontal distance only, used by UpdateState's threshold test.
            _targetDistance = Mathf.Abs(_selfPosition.x - _targetPosition.x);

            _prevTargetState = _state;
        }

        private void UpdateState()
        {
            // Only these two states advance on their own: Approaching to Following and Leaving to
            // Off.
            if (_state == State.Approaching || _state == State.Leaving)
            {
                var distanceThreshold = _preset.targetThreshold;

                if (_targetDistance <= distanceThreshold)
                {
                    _state = NextState(_state);
                }
            }
        }

        private void UpdateAnimationSpeed(float dt)
        {
            if (dt <= 0f)
            {
                return;
            }

            // Maps _speed from refSpeedRange onto animSpeedRange, clamped at both ends.
            var animSpeed = MathExt.LerpClamp(_speed, _preset.refSpeedRange, _preset.animSpeedRange);
            _animator.SetFloat(kSpeedFloatHash, animSpeed);
        }

        /// <summary>
        /// Casts along the rotation root's right, so the ray follows the slope up to
        /// maxIdentityDistance. Scanning is skipped while _jumpAction tests true or the goat is
        /// jumping.
        /// </summary>
        private void UpdateIdentityDetection()
        {
            if (_jumpAction || _isJumping)
            {
                return;
            }

            var origin = (Vector2)_rotationRoot.position;
            var direction = (Vector2)_rotationRoot.TransformDirection(kVector3Right);
            var count = IdentityTriggerHelper.Raycast(origin, direction, _identityTriggerHits, _preset.maxIdentityDistance);

            for (var i = 0; i < count; i++)
            {
                var hit = _identityTriggerHits[i];

                if (hit)
                {
                    var identityTrigger = hit.identity;

                    // Comparing with the last jump's identity stops the same trigger from
                    // scheduling a second jump; forward jumps take priority over usual ones.
                    if (_jumpAction.identity != identityTrigger && !_jumpAction && !_isJumping)
                    {
                        if (identityTrigger.Contains(_preset.forwardJumpId))
                        {
                            _jumpAction.Schedule(hit, _preset.forwardJumpVelocity, _preset.forwardJumpDistance);
                            break;
                        }
                        else if (identityTrigger.Contains(_preset.usualJumpId))
                        {
                            _jumpAction.Schedule(hit, _preset.usualJumpVelocity, 0f);
                            break;
                        }
                    }

                    // Any schedule ends the scan, so a hit carrying both jump and thrust ids
                    // schedules only the jump.
                    if (identityTrigger.Contains(_preset.shortThrustId))
                    {
                        _shortThrustAction.Schedule(hit, _preset.shortThrustDistance);
                        break;
                    }
                    else if (identityTrigger.Contains(_preset.longThrustStartId))
                    {
                        _longThrustStartAction.Schedule(hit, _preset.longThrustStartDistance);
                        break;
                    }
                    else if (identityTrigger.Contains(_preset.longThrustEndId))
                    {
                        _longThrustEndAction.Schedule(hit, _preset.longThrustEndDistance);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each action compares the goat's current x with its scheduled point; its callback is the
        /// Jump, DoShortThrust, EndLongThrust or StartLongThrust method bound in the constructor.
        /// </summary>
        private void UpdateActions()
        {
            var position = _selfPosition.x;

            _jumpAction.Check(position);
            _shortThrustAction.Check(position);
            _longThrustEndAction.Check(position);
            _longThrustStartAction.Check(position);
        }

        /// <summary>
        /// Samples the ground under the goat and gallopSampleDistance ahead; for example heights
        /// 1.0 and 1.6 against a threshold of 0.5 start a timed gallop. A failed sample or a
        /// running gallop timer skips the check.
        /// </summary>
        private void UpdateGallop()
        {
            if (_gallopTimer.isRunning)
            {
                return;
            }

            var position = _selfPosition;

            if (!SurfaceHelper.Sample(ref position, SurfaceFilter, true))
            {
                return;
            }

            var startHeight = position.y;

            position.x += _preset.gallopSampleDistance;

            if (!SurfaceHelper.Sample(ref position, SurfaceFilter, true))
            {
                return;
            }

            var endHeight = position.y;

            if (Mathf.Abs(startHeight - endHeight) >= _preset.gallopHeightThreshold)
            {
                StartGalloping(true);
            }
        }

        /// <summary>
        /// Temporal gallops end through the timer. Non-temporal ones, started on gallop surfaces,
        /// last until StopGalloping runs.
        /// </summary>
        private void StartGalloping(bool temporal)
        {
            _animator.SetBool(kIsGallopingBoolHash, true);

            if (temporal)
            {
                _gallopTimer.Run(_preset.gallopDuration);
            }
        }

        private void StopGalloping()
        {
            _animator.SetBool(kIsGallopingBoolHash, false);
            _gallopTimer.Stop();
        }

        /// <summary>
        /// Only Approaching or Following enter Thrusted; a goat already Thrusted by a short thrust
        /// is switched to Long, and Leaving and Fallen are left alone.
        /// </summary>
        private void StartLongThrust()
        {
            switch (_state)
            {
                case State.Approaching:
                case State.Following:
                    _state = State.Thrusted;
                    break;
            }

            if (_state == State.Thrusted)
            {
                _thrust = Thrust.Long;
            }
        }

        /// <summary>
        /// Ends any thrust, short ones included, by returning to Following.
        /// </summary>
        private void EndLongThrust()
        {
            if (_state == State.Thrusted)
            {
                _state = State.Following;
            }
        }

        /// <summary>
        /// Allowed only from Following; OnThrustTimer returns to Following after
        /// shortThrustDuration.
        /// </summary>
        private void DoShortThrust()
        {
            if (_state == State.Following)
            {
                _state = State.Thrusted;
                _thrust = Thrust.Short;
                _shortThrustTimer.Run(_preset.shortThrustDuration);
            }
        }

        /// <summary>
        /// Requires ground contact and no jump in progress.
        /// </summary>
        private void Jump(Vector2 jumpVelocity)
        {
            if (!_canJump || _isJumping)
            {
                return;
            }

            var mass = _body.mass;

            // The impulse only raises each axis to the jump velocity: target (6, 8) at velocity
            // (4, -1) with mass 2 gives delta (2, 9) and impulse (4, 18), while a current x of 7
            // clamps the x part to 0.
            var deltaVelocity = jumpVelocity - _body.velocity;
            deltaVelocity.x = Mathf.Max(0, deltaVelocity.x);
            deltaVelocity.y = Mathf.Max(0, deltaVelocity.y);

            var jumpImpuls = deltaVelocity * mass;

            _body.AddForce(jumpImpuls, ForceMode2D.Impulse);
            // If the goat is still grounded when this ends, OnJumpTimer clears the jumping flag;
            // landing clears it and stops the timer first.
            _jumpTimer.Run(0.1f);

            isJumping = true;
        }

        protected override void OnVehicleStateChanged(VehicleState state)
        {
            if (!_isRunning)
            {
                return;
            }

            // Vehicle states ordered at or after PerformingFinalTurn send the goat away.
            if (state >= VehicleState.PerformingFinalTurn)
            {
                Cancel();
            }
        }

        private void OnGallopTimer()
        {
            StopGalloping();
        }

        private void OnThrustTimer()
        {
            if (_state == State.Thrusted)
            {
                _state = State.Following;
            }
        }

        private void OnJumpTimer()
        {
            if (!_isInAir)
            {
                isJumping = false;
            }
        }

        private void OnWorkTimer()
        {
            _activities.MakeWork();
        }

        private void OnWorkDone()
        {
            Fall();
        }

        private void OnTimeDone()
        {
            Leave();
        }

        /// <summary>
        /// Landing clears the air and jump flags, re-enables jumping and cancels the pending jump
        /// timer. Galloping starts on road, curb, dirt or boost surfaces.
        /// </summary>
        private void OnSurfaceEnter(BaseSurface surface)
        {
            _surfaceContactCounter++;
            isJumping = false;
            _isInAir = false;
            _canJump = true;

            if (_jumpTimer.isRunning)
            {
                _jumpTimer.Stop();
            }

            if (IsSurfaceForGalloping(surface))
            {
                StartGalloping(false);
            }
        }

        /// <summary>
        /// Airborne only when the last contact is lost; leaving a non-gallop surface stops
        /// galloping and its timer.
        /// </summary>
        private void OnSurfaceExit(BaseSurface surface)
        {
            _surfaceContactCounter--;

            if (_surfaceContactCounter == 0)
            {
                _canJump = false;
                _isInAir = true;
            }

            if (!IsSurfaceForGalloping(surface))
            {
                StopGalloping();
            }
        }

        /// <summary>
        /// Called by the horns on a ram; particles restart only when not already playing, and the
        /// work timer leads to OnWorkTimer and MakeWork.
        /// </summary>
        private void OnRam()
        {
            if (!_hitParticles.isPlaying)
            {
                _hitParticles.Play();
            }

            _workTimer.Run(_preset.closeWorkDuration, false, true);
        }


        private void CaptureCamera()
        {
            var camera = BaseRaceManager.I.camera;
            _cameraAnchors = camera.anchors;
        }

        private void InitSurfaceProbeController()
        {
            _surfaceProbeController = new SurfaceProbeController(_rotationRoot, _backSurfaceProbe, _frontSurfaceProbe, Consts.LayerMasks.AllGroundSurface, "Surface");
        }

        /// <summary>
        /// Every effect controller is initialised, but prefabs are linked only when the pet
        /// controller supplies a goat effect container.
        /// </summary>
        private void InitSurfaceEffects(RacePetController petController)
        {
            foreach (var effectController in _runSurfaceEffects)
            {
                effectController.Init();
            }

            _jumpSurfaceEffects.Init();
            _slideSurfaceEffects.Init();

            if (petController == null)
            {
                return;
            }

            var effectContainer = petController.effectContainer;

            if (effectContainer != null)
            {
                LinkSurfaceEffects(effectContainer.goat);
            }
        }

        /// <summary>
        /// Each run controller gets its own instantiated copies of the run prefabs under its
        /// transform; the jump and slide controllers get theirs likewise, all linked to the surface
        /// reporter.
        /// </summary>
        private void LinkSurfaceEffects(GoatPetSurfaceEffectContainer container)
        {
            if (container == null)
            {
                return;
            }

            var stepPrefabs = container.ExtractEffects(GoatPetSurfaceEffectContainer.EffectType.Run);

            foreach (var controller in _runSurfaceEffects)
            {
                var result = SurfaceEffectHelper.InstantiateEffectObjects(stepPrefabs, controller.transform);
                controller.Link(_surfaceReporter, result);
            }

            var jumpPrefabs = container.ExtractEffects(GoatPetSurfaceEffectContainer.EffectType.Jump);
            var jumpPrefab = SurfaceEffectHelper.InstantiateEffectObjects(jumpPrefabs, _jumpSurfaceEffects.transform);

            _jumpSurfaceEffects.Link(_surfaceReporter, jumpPrefab);

            var slidePrefabs = container.ExtractEffects(GoatPetSurfaceEffectContainer.EffectType.Slide);
            var slidePrefab = SurfaceEffectHelper.InstantiateEffectObjects(slidePrefabs, _slideSurfaceEffects.transform);

            _slideSurfaceEffects.Link(_surfaceReporter, slidePrefab);
        }

        private void SubscribeSurfaceReporter()
        {
            _surfaceReporter.onEnter += OnSurfaceEnter;
            _surfaceReporter.onExit += OnSurfaceExit;
        }

        private void UnsubscribeSurfaceReporter()
        {
            if (null != _surfaceReporter)
            {
                _surfaceReporter.onEnter -= OnSurfaceEnter;
                _surfaceReporter.onExit -= OnSurfaceExit;
            }
        }

        private static bool IsSurfaceForGalloping(BaseSurface surface)
        {
            if (surface != null)
            {
                switch (surface.type)
                {
                    case SurfaceType.Road:
                    case SurfaceType.Curb:
                    case SurfaceType.Dirt:
                    case SurfaceType.Boost:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null surfaces count as Ok; teleport, over-obstacle and POI surfaces are skipped when
        /// sampling spawn and gallop heights.
        /// </summary>
        private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
        {
            var result = SurfaceHelper.SurfaceSpawnType.Ok;

            if (null != surface)
            {
                switch (surface.type)
                {
                    case SurfaceType.Teleport:
                    case SurfaceType.OverObstacle:
                    case SurfaceType.POI:
                        result = SurfaceHelper.SurfaceSpawnType.Skip;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Called only for Approaching and Leaving; every other input maps to Off.
        /// </summary>
        private static State NextState(State state)
        {
            switch (state)
            {
                case State.Approaching: return State.Following;
                case State.Leaving: return State.Off;
                default: return State.Off;
            }
        }

        /// <summary>
        /// MainCoroutine sees Off on its next frame and calls ResetState, and FixedUpdate stops at
        /// once.
        /// </summary>
        void IRecyclable.Recycle()
        {
            _state = State.Off;
        }

        private enum State
        {
            Approaching,
            Following,
            Thrusted,
            Leaving,
            Fallen,
            Off
        }

        private enum Thrust
        {
            Short,
            Long
        }
    }
}
