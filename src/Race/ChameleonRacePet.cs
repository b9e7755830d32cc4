/*
 * A companion that rides on the vehicle driver, catches powerups with its tongue and is thrown off
 * when the vehicle crashes. InitInternal caches the tongue, turns physics off, registers OnDone
 * with the activities and looks up the driver's pivot and pose controller. RunInternal subscribes
 * to the vehicle and starts AppearCoroutine, which waits for a ready driver pose before activating
 * the animator and the activities. Animator state behaviours then call OnAppearReady,
 * OnDisappearStart and OnDisappearReady to unlock, sync and finally reset the pet. While attached,
 * LateUpdate follows the pivot, looks for catchable powerups and cancels when the driver is flying
 * out.
 */
using System;
using System.Collections;

using UnityEngine;
using DG.Tweening;
using Reactions;
using DALRITRO.Utilities;

namespace Race
{
    public class ChameleonRacePet : BaseWorldRacePet, IChuTurnReceiver
    {
        // Definitions

        private const int kMaxCollectables = 32;

        // Animator

        private static readonly int kIsActiveBoolHash       = Animator.StringToHash("IsActive");
        private static readonly int kIsPupilActiveBoolHash  = Animator.StringToHash("IsPupilActive");
        private static readonly int kIsMouthOpenBoolHash    = Animator.StringToHash("IsMouthOpen");
        private static readonly int kTurnSpeedFloatHash     = Animator.StringToHash("TurnSpeed");
        private static readonly int kFlyoutTriggerHash      = Animator.StringToHash("Flyout");
        private static readonly int kTurnLeftTriggerHash    = Animator.StringToHash("TurnLeft");
        private static readonly int kTurnRightTriggerHash   = Animator.StringToHash("TurnRight");
        private static readonly int kTurnBackTriggerHash    = Animator.StringToHash("TurnBack");
        private static readonly int kCancelTurnTriggerHash  = Animator.StringToHash("CancelTurn");
        private static readonly int kDefaultStateHash       = Animator.StringToHash("Default");
        private static readonly int kHiddenStateHash        = Animator.StringToHash("Hidden");

        /// <summary>
        /// Axis for the tongue's 2D rotation, so the angle from Atan2 turns the sprite in the XY
        /// plane.
        /// </summary>
        private static readonly Vector3 kForward            = Vector3.forward;

        // Inspector

        [SerializeField]
        private ChameleonRacePetPreset _preset = null;

        [SerializeField]
        private Animator _animator = null;

        [SerializeField]
        private Rigidbody2D _body = null;

        [SerializeField]
        private SpriteRenderer _tongueSprite = null;

        [SerializeField]
        private ChameleonRacePetSkin _skin = null;

        [Header("Audios")]

        [SerializeField]
        BaseAudioClipPlayer _tongueOutAudio = null;

        [SerializeField]
        BaseAudioClipPlayer _tongueInAudio = null;

        // Variables

        private Transform _tongueTransform;
        /// <summary>
        /// The driver's chameleon pivot; its world pose is copied onto this pet every LateUpdate
        /// while attached.
        /// </summary>
        private Transform _attachment;

        private ChuDriverController _chuDriver;
        private ChuPoseController _chuPoseController;

        private int _collectableMask;
        /// <summary>
        /// Filled by OverlapCircleNonAlloc on each scan, so scanning allocates no new array.
        /// </summary>
        private Collider2D[] _collectables = new Collider2D[kMaxCollectables];

        private int _doneWorkCount;

        /// <summary>
        /// True from AppearCoroutine until Flyout or ResetState; while false, LateUpdate does
        /// nothing.
        /// </summary>
        private bool _isAttached;
        /// <summary>
        /// Set only by OnAppearReady and cleared by Leave and Flyout; turns, speed and Flyout are
        /// ignored while it is false.
        /// </summary>
        private bool _isSynced;
        /// <summary>
        /// Reported to the driver's pose controller; true from the start of appearing until the
        /// appear animation reports ready.
        /// </summary>
        private bool _isLocked;
        /// <summary>
        /// Allows one catch at a time; clearing it also ends every loop of a running CatchCoroutine
        /// early.
        /// </summary>
        private bool _isCatching;

        // IChuTurnReceiver implementation

        bool IChuTurnReceiver.IsLocked => _isLocked;

        // Properties

        private bool isChuReady => _chuPoseController.pose == ChuPose.Normal || _chuPoseController.flyoutPose == ChuFlyoutPose.Idle;

        // Constructor

        protected ChameleonRacePet()
        {
            // Set in the constructor so the pet kind is known before any Unity callback runs.
            _petName = PetName.Сhameleon;
        }

        // Unity Functions

        private void OnEnable()
        {
            // Runs on each enable, so the appear and disappear behaviours are bound to this pet's
            // callbacks again after reactivation.
            InitStateMachineBehaviours();
        }

        private void LateUpdate()
        {
            // Following the pivot in LateUpdate means the pivot has already taken its animated
            // pose for the frame.
            if (!_isAttached)
            { 
                return;
            }

            UpdateTransform();

            CheckPowerups();
            // May call Cancel, which leaves the vehicle; this runs after the catch check in the
            // same frame.
            CheckChuStandup();
        }

        // BaseWorldRacePet Functions

        protected override void SetBasePreset()
        {
            _basePreset = _preset;
        }

        public override void Cancel()
        {
            base.Cancel();

            // Stops the activities before leaving, so no new catch can start; the full reset
            // happens later in OnDisappearReady.
            _activities.Stop();
            Leave();
        }

        protected override void InitInternal(RacePetController petController)
        {
            base.InitInternal(petController);

            _tongueTransform = _tongueSprite.transform;
            // Physics stays off while riding; only Flyout turns it on.
            _body.simulated = false;

            _collectableMask = SmartTagsAndLayers.Layers.Collectable.Mask;

            // OnDone is the activities' finish callback and ends the ride the same way Cancel
            // does, but without base.Cancel.
            _activities.Init(OnDone);

            // Needs the race manager's vehicle and its driver to exist at init time.
            CaptureComponents();
        }

        protected override void RunInternal()
        {
            CaptureVehicle();
            SubscribeVehicle();

            // Appearing runs as a coroutine because it may have to wait several frames for the
            // driver.
            StartCoroutine(AppearCoroutine());
        }

        // Internal

        // States

        private void ResetState()
        {
            // Brings the pet back to its pre-run state: detached, physics off and motionless,
            // animator at defaults, object inactive.
            _isRunning = false;
            _isAttached = false;

            _body.simulated = false;
            _body.velocity = Vector2.zero;
            _body.angularVelocity = 0f;

            _animator.PlayDefaults(kDefaultStateHash);
            _gameObject.SetActive(false);
        }

        private void Leave()
        {
            // Sync is cleared first, so turn and speed calls stop reaching the animator from this
            // point on.
            _isSynced = false;

            _chuPoseController.SetPoseReceiver(null);

            // CancelTurn and IsActive false are sent together so the animator drops any turn while
            // it goes inactive.
            _animator.SetTrigger(kCancelTurnTriggerHash);
            _animator.SetBool(kIsActiveBoolHash, false);

            // UnsubscribeVehicle tolerates a null vehicle.
            UnsubscribeVehicle();
        }

        private IEnumerator AppearCoroutine()
        {
            _isAttached = true;
            // Jumps to Hidden at once, so no earlier pose is seen while waiting for the driver.
            _animator.Play(kHiddenStateHash);

            // Polled once per frame with no time limit; the pet stays hidden until the driver's
            // pose allows it.
            while (!isChuReady)
            {
                yield return null;
            }
            _isLocked = true;

            _chuPoseController.SetPoseReceiver(this);

            // A CancelTurn trigger left over from a previous Leave stays set until consumed, so it
            // is cleared here before activation.
            _animator.ResetTrigger(kCancelTurnTriggerHash); 
            _animator.SetBool(kIsActiveBoolHash, true);
            _gameObject.SetActive(true);

            // Activities start only now; before this, CheckPowerups returns early because no
            // activity is running.
            _activities.Run();
        }

        private void Flyout()
        {
            // Only a synced pet can fly out; a crash during appearing leaves it attached.
            if (!_isSynced)
            {
                return;
            }

            float mass = _body.mass;
            Vector2 chuVelocity = _chuDriver.rigidBody.velocity;
            // An impulse equal to mass times velocity changes the body's velocity by exactly
            // flyoutVelocity plus the driver's velocity; with mass 2, preset (1,2) and driver
            // (5,0), the impulse is (12,4) and a body at rest moves at (6,2).
            Vector2 initialVelocity = (_preset.flyoutVelocity + chuVelocity) * mass;
            // The torque impulse is also scaled by the body's mass.
            float initialTorque = _preset.flyoutTorque * mass;

            _body.simulated = true;
            _body.AddForce(initialVelocity, ForceMode2D.Impulse);
            _body.AddTorque(initialTorque, ForceMode2D.Impulse);

            _animator.SetTrigger(kFlyoutTriggerHash);

            UnsubscribeVehicle();

            _chuPoseController.SetPoseReceiver(null);
            // Detaching stops the pivot follow so physics moves the pet; clearing _isCatching
            // aborts a catch in progress, which then makes no work.
            _isAttached = false;
            _isCatching = false;
            _isSynced = false;
        }

        // Functions

        // Update

        private void UpdateTransform()
        {
            Vector3 position = _attachment.position;
            Quaternion rotation = _attachment.rotation;

            _transform.SetPositionAndRotation(position, rotation);
        }

        // Catch

        private void CheckPowerups()
        {
            // Only one catch at a time, and only while some activity is running.
            if (_isCatching || !_activities.isAnyActivityRunning)
            { 
                return;
            }

            Vector2 tonguePosition = _tongueTransform.position;
            float radius = _preset.catchRadius;
            // Only colliders on the Collectable layer within catchRadius of the tongue are
            // returned, capped at the buffer size.
            int count = Physics2D.OverlapCircleNonAlloc(tonguePosition, radius, _collectables, _collectableMask);

            for (int i = 0; i < count; ++i)
            {
                // Colliders with no BasePowerup, or whose powerup is not catchable, are skipped.
                BasePowerup powerup = _collectables[i].GetComponent<BasePowerup>();
                if (powerup == null)
                {
                    continue;
                }

                ICatchablePowerup catchable = powerup.asCatchable;
                if (catchable == null)
                {
                    continue;
                }

                Vector2 offset = (Vector2)catchable.transform.position - tonguePosition;
                // World angle in degrees from the +X axis, in the range -180 to 180; an offset of
                // (1,1) gives 45 and (-1,0) gives 180.
                float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;

                // The scan stops at the first catchable that lies outside the sector; later
                // colliders from the same scan are not tried.
                if (!_preset.catchSector.Contains(angle))
                {
                    break;
                }

                // At most one catch starts per frame, and it is the first catchable found inside
                // the sector.
                StartCoroutine(CatchCoroutine(catchable));

                break;
            }
        }

        // Chu

        private void CheckChuStandup()
        {
            // Only a vehicle that is not fine is checked further; then any flyout pose other than
            // Idle cancels the pet.
            if (isVehicleFine)
            {
                return;
            }

            if (_chuPoseController.flyoutPose != ChuFlyoutPose.Idle)
            {
                Cancel();
            }
        }

        private void TryMakeWork()
        {
            // Work counts only if the catch was not aborted; Flyout clears _isCatching, so an
            // interrupted catch gives no work.
            if (_isCatching)
            { 
                _activities.MakeWork();
            }
        }

        // Coroutines

        private IEnumerator CatchCoroutine(ICatchablePowerup catchable)
        {
            // Set before anything else so the next CheckPowerups does not start a second catch.
            _isCatching = true;

            _animator.SetBool(kIsMouthOpenBoolHash, true);

            _tongueOutAudio.Play();

            Transform catchableTransform = catchable.transform;
            float stickOffset = catchable.stickOffset;
            // Distance from the tongue to the catchable, minus the catchable's stickOffset.
            float stickDistance = GetStickDistance(catchableTransform, stickOffset);

            // Move out tongue

            float catchOutDuration = stickDistance / _preset.catchTongueSpeed;
            float catchStickDelay = _preset.catchStickDelay;

            float currentTime = 0f;
            while ((currentTime <= catchOutDuration + catchStickDelay) && _isCatching)
            {
                float deltaTime = Time.deltaTime;
                // Frames with zero deltaTime, such as a paused game, neither advance time nor move
                // the tongue.
                if (deltaTime > 0f)
                {
                    // Grows from 0 to 1 over the extend time and stays at 1 through the stick
                    // delay.
                    float lengthFactor = Mathf.Clamp01(currentTime / catchOutDuration);
                    UpdateTongue(catchableTransform, stickOffset, lengthFactor);
                    currentTime += deltaTime;
                }

                yield return null;
            }

            _tongueInAudio.Play();
            // The catchable is flagged for the duration of the pull only; the flag is cleared when
            // the pull ends or is aborted.
            catchable.isBeingPulled = true;

            // Pull

            Vector2 startPosition = catchableTransform.position;
            float catchPullDistance = GetStickDistance(catchableTransform, stickOffset);
            // Duration is the distance when the pull begins over the pull speed; 1.2 units at
            // speed 1 takes 1.2 s.
            float catchPullDuration = catchPullDistance / _preset.catchPullSpeed;
            float time = 0f;

            while ((time <= catchPullDuration) && _isCatching)
            {
                float deltaTime = Time.deltaTime;
                if (deltaTime > 0f)
                {
                    Vector2 endPosition = _vehicleTransform.position;
                    float distanceFactor = Mathf.Clamp01(time / catchPullDuration);
                    // The curve turns linear time progress into interpolation progress; the
                    // default linear curve leaves it unchanged.
                    float effectiveDistanceFactor = _preset.catchPullCurve.Evaluate(distanceFactor);

                    catchableTransform.position = Vector2.Lerp(startPosition, endPosition, effectiveDistanceFactor);
                    // The tongue stays at full length to the moving catchable throughout the pull.
                    UpdateTongue(catchableTransform, stickOffset, 1f);
                    time += deltaTime;
                }

                yield return null;
            }

            catchable.isBeingPulled = false;

            // Move in tongue

            catchStickDelay = GetStickDistance(catchableTransform, stickOffset);
            catchOutDuration = catchStickDelay / _preset.catchTongueSpeed;

            time = 0f;
            while ((time <= catchOutDuration) && _isCatching)
            {
                float deltaTime = Time.deltaTime;
                if (deltaTime > 0f)
                {
                    // Shrinks from 1 to 0 as the tongue comes back in.
                    float lengthFactor = 1f - Mathf.Clamp01(time / catchOutDuration);
                    UpdateTongue(catchableTransform, stickOffset, lengthFactor);
                    time += deltaTime;
                }

                yield return null;
            }

            // Work

            TryMakeWork();

            _animator.SetBool(kIsMouthOpenBoolHash, false);

            // Cleared last, so a new catch can only start after the mouth has closed.
            _isCatching = false;
            yield break;
        }

        // Helper

        private float GetStickDistance(Transform catchableTransform, float offset)
        {
            Vector2 tonguePosition = _tongueTransform.position;
            // Straight-line distance from the tongue to the catchable, minus the offset; a
            // negative result is not clamped.
            float distance = ((Vector2)catchableTransform.position - tonguePosition).magnitude - offset;

            return distance;
        }

        private float GetStickInformation(Transform catchableTransform, float offset, out float angle)
        {
            Vector2 tonguePosition = _tongueTransform.position;
            Vector2 toLenghtVector = (Vector2)catchableTransform.position - tonguePosition;

            // Same angle convention as the sector check in CheckPowerups.
            angle = Mathf.Atan2(toLenghtVector.y, toLenghtVector.x) * Mathf.Rad2Deg;

            float offsetLength = toLenghtVector.magnitude;
            return offsetLength - offset;
        }

        private void UpdateTongue(Transform catchableTransform, float offset, float lengthFactor)
        {
            float angle;
            float lenght = GetStickInformation(catchableTransform, offset, out angle);

            _tongueTransform.rotation = Quaternion.AngleAxis(angle, kForward);
            // The tongue is stretched to the stick length scaled by the factor, after being
            // rotated toward the target.
            _tongueSprite.SetWidth(lenght * lengthFactor);
        }

        // Callbacks

        // RaceKindController

        protected override void OnVehicleStateChanged(VehicleState state)
        {
            // Only a crash is handled, by throwing the pet off; every other state is ignored here.
            switch (state)
            {
                case VehicleState.Crashed:
                    Flyout();
                    break;
            }
        }

        private void OnVehicleDamage(IVehicleDamager a)
        {
            // Each usual hit on the vehicle starts the skin's afraid colour effect.
            _skin.Afraid();
        }

        // PetActivities

        private void OnDone()
        {
            _activities.Stop();
            Leave();
        }

        // Controller (by animation behaviours)

        private void OnAppearReady()
        {
            // From here, turns, speed and Flyout take effect, and the pose controller sees the pet
            // as unlocked.
            _isLocked = false;
            _isSynced = true;
            _animator.SetBool(kIsPupilActiveBoolHash, true);
        }

        private void OnDisappearStart()
        {
            _animator.SetBool(kIsPupilActiveBoolHash, false);
        }
        private void OnDisappearReady()
        {
            // Called when the disappear animation finishes, which completes a Cancel or an OnDone.
            ResetState();
        }

        // Initializers

        private void CaptureComponents()
        {
            // The vehicle comes from the race manager, and the pivot and pose controller come from
            // its driver.
            BaseVehicleController baseVehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;

            _chuDriver = baseVehicle.chuDriver;
            _attachment = _chuDriver.chameleonPivot;
            _chuPoseController = _chuDriver.poseController;
        }

        private void InitStateMachineBehaviours()
        {
            ChameleonRacePetAppearStateAnimatorBehaviour appearBehaviour = _animator.GetBehaviour<ChameleonRacePetAppearStateAnimatorBehaviour>();
            // Each behaviour is bound only if the animator has one.
            if (appearBehaviour)
            {
                appearBehaviour.Init(OnAppearReady);
            }
            ChameleonRacePetDisappearStateAnimatorBehaviour disappearBehaviour = _animator.GetBehaviour<ChameleonRacePetDisappearStateAnimatorBehaviour>();
            if (disappearBehaviour)
            {
                disappearBehaviour.Init(OnDisappearStart, OnDisappearReady);
            }
        }

        // Misc

        protected override void SubscribeVehicle()
        {
            base.SubscribeVehicle();
            // onUsualHit is added on top of the base subscriptions and removed in
            // UnsubscribeVehicle.
            _vehicle.onUsualHit += OnVehicleDamage;
        }
        protected override void UnsubscribeVehicle()
        {
            base.UnsubscribeVehicle();

            // Guards the case where no vehicle was ever captured.
            if (_vehicle != null)
            {
                _vehicle.onUsualHit -= OnVehicleDamage;
            }
        }

        // IChuTurnReceiver implementation

        void IChuTurnReceiver.SetTurn(ChuTurn turn)
        {
            // Driver turns reach the animator only while the pet is synced.
            if (!_isSynced)
            {
                return;
            }

            switch (turn)
            {
                case ChuTurn.Cancel:
                    _animator.SetTrigger(kCancelTurnTriggerHash);
                    break;
                case ChuTurn.Back:
                    _animator.SetTrigger(kTurnBackTriggerHash);
                    break;
                case ChuTurn.Left:
                    _animator.SetTrigger(kTurnLeftTriggerHash);
                    break;
                case ChuTurn.Right:
                    _animator.SetTrigger(kTurnRightTriggerHash);
                    break;
            }
        }

        void IChuTurnReceiver.SetSpeed(float speed)
        {
            if (!_isSynced)
            {
                return;
            }

            // Speed is ignored until the pet is synced.
            _animator.SetFloat(kTurnSpeedFloatHash, speed);
        }
    }
}
