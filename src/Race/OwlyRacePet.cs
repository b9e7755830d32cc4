/*
 * Drives the owl pet through a race: once run, a per-frame coroutine flies it from a point near
 * the camera's top-left anchor toward an offset from the vehicle, follows that point, and finally
 * flies to a leave point and switches itself off. Each frame updates animation speed, target,
 * state, movement and position in that order, and these steps share the position, velocity and
 * target fields. State moves from Approaching to Following, then Leaving, then Off. Activities
 * start once the owl follows, and spawned obstacles then trigger speech bubble warnings. Either
 * the activities finishing or an ending vehicle state sends the owl away.
 */
using System.Collections;
using UnityEngine;
using RenveBex.Controllers;
using DALRITRO.Utilities;

namespace Race
{
    public class OwlyRacePet : BaseWorldRacePet
    {
        private enum State
        {
            Approaching,
            Following,
            Leaving,
            Off
        }

        /// <summary>
        /// Parameter hashes are computed once; the strings must match names used by the animator.
        /// </summary>
        private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
        private static readonly int kIsSlowBoolHash = Animator.StringToHash("IsSlow");
        private static readonly int kIsFastBoolHash = Animator.StringToHash("IsFast");
        private static readonly int kInitStateHash = Animator.StringToHash("ReinitSoaring");

        [SerializeField]
        private OwlyRacePetPreset _preset;
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private OwlySpeechBubble _speechBubble;

        [Header("Audio")]
        [SerializeField]
        private BaseAudioClipPlayer _talkPlayer;
        [SerializeField]
        private BaseAudioClipPlayer _wingbeatPlayer;

        private ObstacleGenerator _obstacleGenerator;

        private Vector2 _selfPosition;
        private Vector2 _targetPosition;
        private Vector2 _leavePosition;
        private Vector2 _velocity;
        private Vector2 _acceleration;
        private Vector2 _targetVelocity;
        private float _speed;
        private float _targetDistance;

        /// <summary>
        /// Starts Off and is set to Approaching by MainCoroutine; _prevTargetState lags one frame
        /// behind so UpdateTarget can spot a state change.
        /// </summary>
        private State _state = State.Off;
        private State _prevTargetState = State.Off;

        protected OwlyRacePet()
        {
            _petName = PetName.Owl;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // This stays null until InitObstacleGenerator has run, so the unsubscribe is skipped
            // for a pet that was never initialised.
            if (_obstacleGenerator != null)
            {
                _obstacleGenerator.onSpawn -= OnObstacleSpawn;
            }
        }
        
        protected override void SetBasePreset()
        {
            _basePreset = _preset;
        }

        /// <summary>
        /// Cancel does not hide the owl at once: Leave switches to Leaving, and the main loop keeps
        /// flying it to the leave point before ResetState runs.
        /// </summary>
        public override void Cancel()
        {
            base.Cancel();
            _speechBubble.Cancel();
            _activities.Stop();
            Leave();
        }

        protected override void InitInternal(RacePetController petController)
        {
            base.InitInternal(petController);
            // Passes OnDone to the activities; calling it sends the owl away once the speech
            // bubble is hidden.
            _activities.Init(OnDone);
            InitSpeechBubble();
            InitObstacleGenerator();
        }

        protected override void RunInternal()
        {
            CaptureVehicle();
            SubscribeVehicle();
            StartCoroutine(MainCoroutine());
        }

        /// <summary>
        /// Ends a run by clearing the running flag, replaying the animator defaults and
        /// deactivating the object; MainCoroutine calls it once the state is Off.
        /// </summary>
        private void ResetState()
        {
            _isRunning = false;
            AnimatorUtility.PlayDefaults(_animator, kInitStateHash, float.NegativeInfinity, -1);
            _gameObject.SetActive(false);
        }

        private IEnumerator MainCoroutine()
        {
            _state = State.Approaching;
            StartCoroutine(ActivityCoroutine());

            Appear();

            while (_state != State.Off)
            {
                // A dt of 0 makes the animation, target-velocity and movement updates skip their
                // work, and the height blend in UpdatePosition becomes 0.
                float dt = Time.deltaTime;
                // The position is reread from the transform each frame, then advanced by
                // UpdateMovement and raised by UpdatePosition before being written back.
                _selfPosition = _transform.position;

                // Order matters: UpdateState needs the distance UpdateTarget has just measured,
                // UpdateMovement needs the fresh target velocity and state, and
                // UpdateAnimationSpeed reads the speed left by last frame's movement.
                UpdateAnimationSpeed(dt);
                UpdateTarget(dt);
                UpdateState();
                UpdateMovement(dt);
                UpdatePosition(dt);
                
                yield return null;
            }

            ResetState();
        }

        private IEnumerator ActivityCoroutine()
        {
            // Activities start only on the first frame the state is Following, and only once per
            // run.
            while (_state != State.Following)
            {
                yield return null;
            }

            _activities.Run();
        }

        private void Appear()
        {
            // The offset is cast to Vector3 with z 0, so the anchor's z is kept.
            Vector3 startPosition = UnitySemiSingleton<BaseRaceManager>.I.camera.anchors[WunderCamera.Anchor.TopLeft]
                + (Vector3)_preset.startOffset;
            _transform.position = startPosition;
        }

        private void Leave()
        {
            // The leave point is relative to where the owl is when Leave is called, not to the
            // vehicle; unsubscribing stops further vehicle state changes from reaching it.
            _leavePosition = _transform.position;
            _leavePosition += _preset.leaveOffset;
            _state = State.Leaving;
            UnsubscribeVehicle();
        }

        private void UpdateMovement(float dt)
        {
            // This default value is never used: each state either assigns its own data or, for
            // Off, returns.
            OwlyRacePetPreset.MoveData moveData = new OwlyRacePetPreset.MoveData();
            switch (_state)
            {
                case State.Approaching:
                    moveData = _preset.approachMoveData;
                    break;
                case State.Following:
                    moveData = _preset.followMoveData;
                    break;
                case State.Leaving:
                    moveData = _preset.leaveMoveData;
                    break;
                case State.Off:
                    return;
            }

            if (dt > 0)
            {
                // Compares where target and owl will be after predictionTime, so the owl reacts to
                // the gap it is closing. Example: a target at x 5 moving at 3 and an owl at x 4
                // moving at 2, with predictionTime 0.1, give a gap of 5.3 - 4.2 = 1.1.
                float predictionTime = moveData.predictionTime;
                Vector2 futureTargetPosition = _targetPosition + _targetVelocity * predictionTime;
                Vector2 futureSelfPosition = _selfPosition + _velocity * predictionTime;
                Vector2 deltaTargetPosition = futureTargetPosition - futureSelfPosition;

                // X-speed
                if (deltaTargetPosition.x >= 0)
                {
                    // Target ahead. If it is at or past the range maximum, or the owl is nearly
                    // stopped, acceleration is set to +infinity so the clamp below turns it into
                    // the maximum acceleration. Otherwise the reference speed is taken between the
                    // target's speed and the top speed over the distance range. accTime is the
                    // time to cover the gap at the current speed, never shorter than
                    // maxAccelerationTime or dt. Example: gap 1, speed 2 and reference speed 4
                    // give accTime 0.5 and acceleration (4 - 2) / 0.5 = 4.
                    var xDistanceRange = moveData.xPosRefDistanceRange;
                    if (deltaTargetPosition.x >= xDistanceRange.max
                        || Mathf.Approximately(_velocity.x, 0))
                    {
                        _acceleration.x = float.PositiveInfinity;
                    }
                    else
                    {
                        float refSpeed = DALRITRO.Math.MathExt.LerpClamp(deltaTargetPosition.x,
                            xDistanceRange.min, xDistanceRange.max,
                            _targetVelocity.x, moveData.xSpeedRange.max);
                        float maxAccTime = Mathf.Max(moveData.maxAccelerationTime, dt);
                        // If the owl moves away from the target the ratio is negative, so
                        // maxAccTime is used.
                        float accTime = Mathf.Max(deltaTargetPosition.x / _velocity.x, maxAccTime);

                        float refAcceleration = refSpeed - _velocity.x;
                        _acceleration.x = refAcceleration / accTime;
                    }

                    _acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);
                    _velocity.x += _acceleration.x * dt;
                }
                else
                {
                    // Target behind: this mirrors the branch above with the negative distance
                    // range; past its minimum, or when nearly stopped, -infinity clamps to the
                    // minimum acceleration.
                    var xDistanceRange = moveData.xNegRefDistanceRange;
                    if (deltaTargetPosition.x <= xDistanceRange.min
                        || Mathf.Approximately(_velocity.x, 0))
                    {
                        _acceleration.x = float.NegativeInfinity;
                    }
                    else
                    {
                        float refSpeed = DALRITRO.Math.MathExt.LerpClamp(deltaTargetPosition.x,
                            xDistanceRange.min, xDistanceRange.max,
                            moveData.xSpeedRange.min, _targetVelocity.x);

                        float maxAccTime = Mathf.Max(moveData.maxAccelerationTime, dt);
                        float accTime = Mathf.Max(deltaTargetPosition.x / _velocity.x, maxAccTime);

                        float refAcceleration = refSpeed - _velocity.x;
                        // Capped at 0 so this branch can only slow the owl or hold its speed,
                        // never speed it up while the target is behind.
                        refAcceleration = Mathf.Min(refAcceleration, 0);
                        _acceleration.x = refAcceleration / accTime;
                    }

                    _acceleration.x = moveData.xAccelerationRange.Clamp(_acceleration.x);
                    _velocity.x += _acceleration.x * dt;
                }

                // Speed is clamped after integration, whatever acceleration was applied.
                _velocity.x = moveData.xSpeedRange.Clamp(_velocity.x);

                // Y-speed

                if (deltaTargetPosition.y >= 0)
                {
                    // The y axis repeats the x logic with the y ranges, speeds and accelerations.
                    var yDistanceRange = moveData.yPosRefDistanceRange;
                    if (deltaTargetPosition.y >= yDistanceRange.max
                        || Mathf.Approximately(_velocity.y, 0))
                    {
                        _acceleration.y = float.PositiveInfinity;
                    }
                    else
                    {
                        float refSpeed = DALRITRO.Math.MathExt.LerpClamp(deltaTargetPosition.y,
                            yDistanceRange.min, yDistanceRange.max,
                            _targetVelocity.y, moveData.ySpeedRange.max);

                        float maxAccTime = Mathf.Max(moveData.maxAccelerationTime, dt);
                        float accTime = Mathf.Max(deltaTargetPosition.y / _velocity.y, maxAccTime);

                        float refAcceleration = refSpeed - _velocity.y;
                        _acceleration.y = refAcceleration / accTime;
                    }

                    _acceleration.y = moveData.yAccelerationRange.Clamp(_acceleration.y);
                    _velocity.y += _acceleration.y * dt;
                }
                else
                {
                    var yDistanceRange = moveData.yNegRefDistanceRange;
                    if (deltaTargetPosition.y <= yDistanceRange.min
                        || Mathf.Approximately(_velocity.y, 0))
                    {
                        _acceleration.y = float.NegativeInfinity;
                    }
                    else
                    {
                        float refSpeed = DALRITRO.Math.MathExt.LerpClamp(deltaTargetPosition.y,
                            yDistanceRange.min, yDistanceRange.max,
                            moveData.ySpeedRange.min, _targetVelocity.y);

                        float maxAccTime = Mathf.Max(moveData.maxAccelerationTime, dt);
                        float accTime = Mathf.Max(deltaTargetPosition.y / _velocity.y, maxAccTime);

                        float refAcceleration = refSpeed - _velocity.y;
                        refAcceleration = Mathf.Min(refAcceleration, 0);
                        _acceleration.y = refAcceleration / accTime;
                    }

                    _acceleration.y = moveData.yAccelerationRange.Clamp(_acceleration.y);
                    _velocity.y += _acceleration.y * dt;
                }
                _velocity.y = moveData.ySpeedRange.Clamp(_velocity.y);

                // _speed feeds the IsFast check here and next frame's animation speed.
                _speed = _velocity.magnitude;
                switch (_state)
                {
                    // IsSlow is only updated while following; in other states the animator keeps
                    // its last value.
                    case State.Following:
                        bool isSlow = (_acceleration.x <= moveData.xAccelerationRange.min)
                            && (_velocity.x <= moveData.slowSpeedThreshold
                                || deltaTargetPosition.x <= moveData.slowDistanceThreshold);
                        _animator.SetBool(kIsSlowBoolHash, isSlow);
                        break;
                }
                bool isFast = _acceleration.x >= moveData.xAccelerationRange.max
                    || _speed >= moveData.fastSpeedThreshold;
                _animator.SetBool(kIsFastBoolHash, isFast);
                // Position is integrated here; UpdatePosition may then lift it and writes it to
                // the transform.
                _selfPosition += _velocity * dt;
            }
        }

        private void UpdatePosition(float dt)
        {
            // Samples the surface below where the owl will be after heightPredictionTime of
            // horizontal travel, so it climbs before reaching a rise.
            float lookAheadTime = _preset.heightPredictionTime;
            Vector2 rayStart = _selfPosition;
            rayStart.x += _velocity.x * lookAheadTime;

            // Sample rewrites rayStart through ref; its y is then taken as the surface height,
            // with ramps skipped by SurfaceFilter.
            bool surfaceIsValid = SurfaceHelper.Sample(ref rayStart,
                new SurfaceHelper.SurfaceFilter(SurfaceFilter), true);
            if (surfaceIsValid)
            {
                float filterPower = _preset.heightFilter * lookAheadTime;
                // This is a frame-rate independent blend: over any span of time t the remaining
                // gap shrinks to filterPower^t. Example: filterPower 0.5 and dt 0.1 give lerp = 1
                // - 0.933 = 0.067.
                float lerp = 1 - Mathf.Pow(filterPower, dt);
                float refHeight = rayStart.y + _preset.minHeight;
                // This only lifts the owl up to minHeight above the surface; it is never pulled
                // down here.
                if (_selfPosition.y < refHeight)
                {
                    _selfPosition.y = Mathf.Lerp(_selfPosition.y, refHeight, lerp);
                }
            }

            _transform.position = _selfPosition;
        }

        private void UpdateTarget(float dt)
        {
            Vector2 prevTargetPosition = _targetPosition;
            switch (_state)
            {
                case State.Approaching:
                    _targetPosition = _vehicleTransform.position;
                    _targetPosition += _preset.vehicleOffset;
                    break;
                case State.Following:
                    _targetPosition = _vehicleTransform.position;
                    _targetPosition += _preset.vehicleOffset;
                    break;
                case State.Leaving:
                    _targetPosition = _leavePosition;
                    break;
                // Off keeps the last target.
                case State.Off:
                    break;
            }

            // On a state change the target may jump, for example from the vehicle to the leave
            // point; resetting prevTargetPosition makes that frame's target velocity zero instead
            // of a large spike.
            if (_prevTargetState != _state)
            {
                prevTargetPosition = _targetPosition;
            }

            if (dt > 0)
            {
                // Example: a vehicle target moving 0.05 in a dt of 0.02 gives a target velocity of
                // 2.5.
                _targetVelocity = (_targetPosition - prevTargetPosition) / dt;
            }
            _targetDistance = Vector2.Distance(_selfPosition, _targetPosition);
            _prevTargetState = _state;
        }

        private void UpdateState()
        {
            // Only Approaching and Leaving end by reaching the target; Following ends only through
            // Leave, called from Cancel or after OnDone.
            switch (_state)
            {
                case State.Approaching:
                case State.Leaving:
                    float targetThreashold = _preset.targetThreshold;
                    // Example: with a threshold of 0.01, the owl moves from Approaching to
                    // Following once it is within 0.01 of the vehicle offset point.
                    if (_targetDistance <= targetThreashold)
                    {
                        _state = NextState(_state);
                    }
                    break;
            }
        }

        private void UpdateAnimationSpeed(float dt)
        {
            if (dt > 0)
            {
                // Maps the owl's speed over refSpeedRange onto animSpeedRange; the speed comes
                // from the previous frame's UpdateMovement.
                float animSpeed = DALRITRO.Math.MathExt.LerpClamp(_speed, _preset.refSpeedRange, _preset.animSpeedRange);
                _animator.SetFloat(kSpeedFloatHash, animSpeed);
            }
        }

        private static SurfaceHelper.SurfaceSpawnType SurfaceFilter(BaseSurface surface)
        {
            // Ok for every surface except ramps, which are skipped; a null surface is also Ok.
            SurfaceHelper.SurfaceSpawnType type = SurfaceHelper.SurfaceSpawnType.Ok;
            if (surface != null)
            {
                switch (surface.type)
                {
                    case SurfaceType.RampUp:
                    case SurfaceType.RampDown:
                    case SurfaceType.FlyingRamp:
                        type = SurfaceHelper.SurfaceSpawnType.Skip;
                        break;
                }
            }
            return type;
        }

        private static State NextState(State state)
        {
            switch (state)
            {
                case State.Approaching:
                    return State.Following;
                case State.Leaving:
                    return State.Off;
                // Following and Off both map to Off; UpdateState never passes Following.
                default:
                    return State.Off;
            }
        }

        private void OnObstacleSpawn(BaseObstacle obstacle)
        {
            bool success = false;
            // Warnings are only given while some activity is running.
            if (_activities.isAnyActivityRunning)
            {
                switch (obstacle.category)
                {
                    case ObstacleCategory.Usual:
                        // Usual-category obstacles are cast to BaseUsualObstacle; other categories
                        // give no warning.
                        UsualObstacleType type = ((BaseUsualObstacle)obstacle).type;
                        success = _speechBubble.WarnAboutDanger(type);
                        break;
                    case ObstacleCategory.Quest:
                        success = _speechBubble.WarnAboutQuest();
                        break;
                }
            }

            // The talk sound and MakeWork only follow a warning the bubble accepted.
            if (success)
            {
                _talkPlayer.Play();
                _activities.MakeWork();
            }
        }

        protected override void OnVehicleStateChanged(VehicleState state)
        {
            // Any of these ending vehicle states cancels the owl; other states are ignored.
            switch (state)
            {
                case VehicleState.Collided:
                case VehicleState.DullCollided:
                case VehicleState.GoalReached:
                case VehicleState.TimeIsOver:
                case VehicleState.FinishReached:
                case VehicleState.FellInWater:
                    Cancel();
                    break;
            }
        }

        /// <summary>
        /// Activities are stopped first; the owl leaves only after any shown speech bubble has been
        /// hidden.
        /// </summary>
        private void OnDone()
        {
            _activities.Stop();
            StartCoroutine(WaitSpeechBubbleAndLeaveCoroutine());
        }

        private IEnumerator WaitSpeechBubbleAndLeaveCoroutine()
        {
            while (_speechBubble.isShown)
            {
                yield return null;
            }
            Leave();
        }

        private void InitSpeechBubble()
        {
            RectTransform speechBubbleRoot = UnitySemiSingleton<BaseRaceManager>.I.speechBubbleRoot;
            Transform speechBubbleTransform = _speechBubble.transform;
            // worldPositionStays false keeps the bubble's local layout under the race manager's UI
            // root; its scale is then reset to one.
            speechBubbleTransform.SetParent(speechBubbleRoot, false);
            speechBubbleTransform.localScale = Vector3.one;
            _speechBubble.gameObject.SetActive(true);
        }

        private void InitObstacleGenerator()
        {
            _obstacleGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.obstacleGenerator;
            // Unsubscribed again in OnDestroy.
            _obstacleGenerator.onSpawn += OnObstacleSpawn;
        }

        /// <summary>
        /// Called by name from an animation event; it skips the wingbeat while a clip on that
        /// source is still playing, so beats do not cut each other off.
        /// </summary>
        void AnimEvent_Wingbeat()
        {
            if (!_wingbeatPlayer.source.isPlaying)
            {
                _wingbeatPlayer.Play();
            }
        }
    }
}
