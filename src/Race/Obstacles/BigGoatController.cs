/*
 * Drives a large goat that wakes when told to, jumps forward onto the road, and then runs in timed
 * phases to ram the vehicle. Animator triggers and animation-event handlers move it along: Awake
 * leads to a jump, which may be delayed, a DOTween jump carries it to a sampled surface point, and
 * landing starts the first attack phase. Each phase runs a coroutine that sets the rigidbody's
 * horizontal speed, derived from the vehicle's normal and booster speeds. A hit by the vehicle
 * body, a bumper or another goat ends the run in an upward salto. The salto lands on surface
 * collision once the animator reports the flight state. Restore undoes all of this for reuse.
 */
namespace Race.Obstacles {
    using UnityEngine;
    using System;
    using System.Collections;
    using DG.Tweening;
    using global::Obstacles.BigGoatInternal;
    using DALRITRO.Utilities;

    public class BigGoatController : MonoBehaviour, IAnimatorStateEnterSubscriber {

        private static readonly int kDefaultStateHash = Animator.StringToHash("DefaultState");
        private static readonly int kAwakeTriggerHash = Animator.StringToHash("Awake");
        private static readonly int kTurnTriggerHash = Animator.StringToHash("Turn");
        private static readonly int kJumpTriggerHash = Animator.StringToHash("Jump");
        private static readonly int kLandTriggerHash = Animator.StringToHash("Land");
        private static readonly int kSaltoTriggerHash = Animator.StringToHash("Salto");

        /// <summary>
        /// Attack advances this value by one after each phase, so the order is RunAhead, RamFront,
        /// RamBack, RunAway. A jump that lands with the vehicle ahead starts at RamBack.
        /// </summary>
        private enum Phase {
            None,
            RunAhead,
            RamFront,
            RamBack,
            RunAway
        }

        private enum HitType {
            Unsafe,
            Safe,
            None
        }

        /// <summary>
        /// Delayed waits preset.delayedAttack.jumpDelay before jumping and uses the delayedAttack
        /// ram-back and run-away values. Normal jumps at once and uses normalAttack.
        /// </summary>
        private enum AttackType {
            Normal,
            Delayed
        }

        [SerializeField] private Animator _animator;
        [SerializeField] private ParticleSystem _hitParticles;
        [SerializeField] private Rigidbody2D _body;
        [SerializeField] private CircleCollider2D _collider;
        [SerializeField] private BigGoatDamagerTrigger _vehicleTrigger;
        [SerializeField] private Transform _positionRoot;
        [SerializeField] private Transform _rotationRoot;
        [Header("Presets")]
        [SerializeField] private BaseVibrationPreset _vibrationPreset;
        [SerializeField] private BigGoatObstaclePreset _preset;
        [Header("Audio")]
        [SerializeField] private RandomAudioClipPlayer _stepAudioPlayer;
        [SerializeField] private RandomAudioClipPlayer _attackAudioPlayer;
        [SerializeField] private AudioSource _jumpAudioSource;
        [SerializeField] private AudioSource _hitAudioSource;
        
        private BaseVehicleController _vehicle;
        private Phase _currentPhase;
        private AttackType _currentAttackType;
        private Transform _transform;
        /// <summary>
        /// The goat is reparented to _targetParent when its jump starts, and back to
        /// _originalParent in Restore.
        /// </summary>
        private Transform _targetParent;
        private Transform _originalParent;
        private Transform _vehicleTransform;
        private Coroutine _runCoroutine;
        private Tween _jumpTween;
        private Tween _runTween;
        private Action _onVehicleDamage;
        private float _vehicleNormalSpeed;
        private float _vehicleBoosterSpeed;
        private bool _isFlying;
        /// <summary>
        /// Increased by every Restore. A delayed jump captures the value and fires only if it is
        /// unchanged, so a goat restored during the delay does not jump later.
        /// </summary>
        private int _restoreCount;


        /// <summary>
        /// Expects BaseRaceManager.I to hold a vehicle already, because its speeds and transform
        /// are cached here. The damage trigger starts disabled until the goat lands from its jump.
        /// </summary>
        public void Init(Transform targetParent, Action onVehicleDamage) {
            
            _transform = transform;
            _targetParent = targetParent;
            _originalParent = _transform.parent;
            _onVehicleDamage = onVehicleDamage;
            
            InitTrigger();
            SetTriggerState(false);
            CaptureVehicleInfo();
            SetDefalutPositionRootOffset();
        }

        /// <summary>
        /// Lowers the visual root by the collider radius. The transform sits at the collider
        /// centre, which GetJumpTargetPoint places one radius above the surface, so the visual
        /// stands on the ground.
        /// </summary>
        private void SetDefalutPositionRootOffset() {
            _positionRoot.ReplaceLocalY(-_collider.radius);
        }

        /// <summary>
        /// Stops the run and the jump tween first, so nothing moves the goat after its transform is
        /// reset below. It also invalidates a pending delayed jump through _restoreCount.
        /// </summary>
        public void Restore() {

            StopRun();
            KillTweens();
            _restoreCount++;
            SetTriggerState(false);
            _animator.PlayDefaults(kDefaultStateHash);
            _body.freezeRotation = false;
            _transform.SetParent(_originalParent);            
            _rotationRoot.localRotation = Quaternion.identity;
            _transform.ResetLocal();
            _isFlying = false;
        }

        private void InitTrigger() {
            _vehicleTrigger.Init(OnTrigger);
        }

        private void SetTriggerState(bool isEnable) {
            _vehicleTrigger.state = isEnable;
        }
        
        #region Sending commands
        
        public void WakeUp() {
            _animator.SetTrigger(kAwakeTriggerHash);
        }

        /// <summary>
        /// Rotation is frozen and old velocity cleared, so the same preset impulse always gives the
        /// same straight-up hop.
        /// </summary>
        private void Salto() {
            _body.freezeRotation = true;
            _body.simulated = true;
            _body.angularVelocity = 0;
            _body.velocity = Vector2.zero;
            _body.AddForce(Vector2.up * _preset.saltoForce, ForceMode2D.Impulse);
            _animator.SetTrigger(kSaltoTriggerHash);
        }

        /// <summary>
        /// Surface contact matters only after the animator has entered the flight state; collisions
        /// during the jump and runs are ignored here.
        /// </summary>
        private void OnCollisionEnter2D(Collision2D collision) {
            if(_isFlying) {
                var collider = collision.collider;
                if(collider.CompareTag("Surface")) {
                    var surface = BaseSurface.Get(collider);
                    OnSurfaceTrigger(surface.type);
                }
            }
        }

        /// <summary>
        /// FlyOver surfaces are passed through without landing. A bridge lands the goat but keeps
        /// the rigidbody simulated. Any other surface lands it and switches physics off.
        /// </summary>
        private void OnSurfaceTrigger(SurfaceType surfaceType) {
            switch(surfaceType) {
                case SurfaceType.FlyOver:
                    return;
                case SurfaceType.Bridge:
                    Land();
                    return;
            }
            Land();
            DisableDynamicRigidbody();
        }

        private void Turn() {
            _attackAudioPlayer.Play();
            _animator.SetTrigger(kTurnTriggerHash);
        }

        private void Jump() {
            _animator.SetTrigger(kJumpTriggerHash);
        }

        private void SetCurrentAttackType() {
            var animType = !IsVehicleBoosted() && _preset.isDelayedAttack ? AttackType.Delayed : AttackType.Normal;
            _currentAttackType = animType;
        }

        /// <summary>
        /// The threshold lies between the vehicle's normal and max speed at vehicleBoosteredRatio.
        /// With normal 10, max 20 and ratio 0.5, the threshold is 15, so a target speed of 16
        /// counts as boosted.
        /// </summary>
        private bool IsVehicleBoosted() {
            var boosterSpeed = _vehicle.maxSpeed;
            var boosteredSpeed = Mathf.Lerp(_vehicle.normalSpeed, boosterSpeed, _preset.vehicleBoosteredRatio);
            return _vehicle.targetSpeed > boosteredSpeed;
        }        

        /// <summary>
        /// The attack type is fixed when the goat wakes. A boosted vehicle always gets the Normal
        /// attack, even if the preset allows a delayed one.
        /// </summary>
        private void AnimEvent_Awake() {

            SetCurrentAttackType();
            switch(_currentAttackType) {
                case AttackType.Normal:
                    Jump();
                    break;
                case AttackType.Delayed:
                    var restoreCount = _restoreCount;
                    this.Invoke(() => { if(restoreCount == _restoreCount) Jump(); }, _preset.delayedAttack.jumpDelay, false);
                    break;
            }
        }

        /// <summary>
        /// The jump tween lasts as long as the current animator state, so the arc matches the
        /// animation. Reparenting waits for OnStart, so the goat changes parents only once it
        /// really moves.
        /// </summary>
        private void AnimEvent_JumpStart() {

            var jumpDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
            _jumpAudioSource.Play();
            var jumpTarget = GetJumpTargetPoint();

            _jumpTween = _transform
                .DOJump(jumpTarget, _preset.jumpHeight, 1, jumpDuration, false)
                .SetEase(_preset.jumpCurve)
                .OnStart(UpdateParent)
                .OnComplete(Land);
        }

        private void Land() {
            _animator.SetTrigger(kLandTriggerHash);
        }

        /// <summary>
        /// A vehicle at or behind the goat's x makes it run ahead first; otherwise it rams back at
        /// once. The damage trigger is enabled only now, so the vehicle is not hit during the jump.
        /// </summary>
        private void AnimEvent_JumpFinish() {
            if(_vehicleTransform.position.x <= _transform.position.x) {
                _currentPhase = Phase.RunAhead;
            } else {
                _currentPhase = Phase.RamBack;
                _attackAudioPlayer.Play();
            }
            SetTriggerState(true);
            Attack();
        }

        private void AnimEvent_Step() {
            _stepAudioPlayer.Play();
        }

        /// <summary>
        /// Runs the current phase, then moves _currentPhase to the next value. After RunAway the
        /// value matches no case, so later calls start nothing.
        /// </summary>
        private void Attack() {
            
            switch(_currentPhase) {
                case Phase.RunAhead:
                    RunAhead();
                    break;
                case Phase.RamFront:
                    RamFront();
                    break;
                case Phase.RamBack:
                    RamBack();
                    break;
                case Phase.RunAway:
                    RunAway();
                    break;
            }
            _currentPhase++;
        }

        /// <summary>
        /// The target is jumpWidth ahead along x, snapped to the surface, then raised by the
        /// collider radius so the circle rests on the ground.
        /// </summary>
        private Vector2 GetJumpTargetPoint() {
            
            var point = (Vector2)_transform.position;
            point.x += _preset.jumpWidth;

            SurfaceHelper.Sample(ref point, true);
            point.y += _collider.radius;
            return point;
        }

        private void UpdateParent() {
            _transform.SetParent(_targetParent);
        }

        private void RunAhead() {

            var duration = _preset.normalAttack.runAheadDurationRange.Random();
            var speed = GetAbsoluteSpeed(_preset.normalAttack.runAheadSpeed);
            _runCoroutine = StartCoroutine(Run(duration, speed, Turn));
        }

        private void RamFront() {    
            
            var duration = _preset.normalAttack.ramFrontDuration;
            // A negative speed runs toward lower x, back against the vehicle's direction, unlike
            // RunAhead.
            var speed = -GetAbsoluteSpeed(_preset.normalAttack.ramFrontSpeed);
            _runCoroutine = StartCoroutine(Run(duration, speed, Turn));
        }

        private void RamBack() {

            var duration = 0f;
            var speed = 0f;

            switch(_currentAttackType) {
                case AttackType.Normal:
                    var normalAttack = _preset.normalAttack;
                    duration = normalAttack.ramBackDuration;
                    speed = normalAttack.ramBackSpeed;
                    break;
                case AttackType.Delayed:
                default:
                    var delayedAttack = _preset.delayedAttack;
                    duration = delayedAttack.ramBackDuration;
                    speed = delayedAttack.ramBackSpeed;
                    break;
            }

            var speedAbs = GetAbsoluteSpeed(speed);
            _runCoroutine = StartCoroutine(Run(duration, speedAbs, Turn));
        }

        /// <summary>
        /// This is the only phase run without Turn at the end, so the goat just stops after running
        /// away toward lower x.
        /// </summary>
        private void RunAway() {

            var duration = 0f;
            var speed = 0f;

            switch(_currentAttackType) {
                case AttackType.Normal:
                    var normalAttack = _preset.normalAttack;
                    duration = normalAttack.runAwayDuration;
                    speed = normalAttack.runAwaySpeed;
                    break;
                case AttackType.Delayed:
                default:
                    var delayedAttack = _preset.delayedAttack;
                    duration = delayedAttack.runAwayDuration;
                    speed = delayedAttack.runAwaySpeed;
                    break;
            }

            var speedAbs = -GetAbsoluteSpeed(speed);
            _runCoroutine = StartCoroutine(Run(duration, speedAbs));
        }

        private void StopRun() {
            this.StopCoroutineSafe(ref _runCoroutine);
            DisableDynamicRigidbody();
        }

        #endregion

        /// <summary>
        /// Each frame only the x velocity is overwritten, so gravity still acts on y while the body
        /// is simulated. After duration seconds the body is made non-simulated and onComplete runs,
        /// if there is one.
        /// </summary>
        private IEnumerator Run(float duration, float speed, Action onComplete = null) {

            var time = 0f;
            _body.simulated = true;            
            while(time < duration) {
                
                time += Time.deltaTime;                
                var velocity = _body.velocity;
                velocity.x = speed;
                _body.velocity = velocity;
                // Rotation is reset in world space each frame, so the visual stays upright while
                // the physics body moves it.
                _rotationRoot.rotation = Quaternion.identity;
                yield return null;
            }
            DisableDynamicRigidbody();
            onComplete.InvokeSafe();
        }

        private void DisableDynamicRigidbody() {
            _body.simulated = false;
            _transform.localRotation = Quaternion.identity;
            _rotationRoot.localRotation = Quaternion.identity;
        }

        private void CaptureVehicleInfo() {
            _vehicle = BaseRaceManager.I.vehicle;
            var config = _vehicle.config;
            _vehicleNormalSpeed = config.normalSpeed;
            _vehicleBoosterSpeed = config.boosterSpeed;

            _vehicleTransform = _vehicle.transform;
        }

        /// <summary>
        /// Maps a preset value from 0 to 1 onto the vehicle's speeds, with Mathf.Lerp clamping
        /// outside that range. With normal 10 and booster 20, a value of 0.3 gives 13.
        /// </summary>
        private float GetAbsoluteSpeed(float normalizedSpeed) {
			return Mathf.Lerp(_vehicleNormalSpeed, _vehicleBoosterSpeed, normalizedSpeed);
		}

        private void KillTweens() {
            _jumpTween.KillSafe(false);
        }

        /// <summary>
        /// A vehicle body hit also stops the jump tween, vibrates and reports damage. A bumper or
        /// goat hit only knocks the goat away. Either way the trigger is turned off, so at most one
        /// hit counts until Restore enables it again.
        /// </summary>
        private void OnTrigger(Collider2D other) {
            
            var isSalto = false;
            var hitType = GetHitType(other);
            if(hitType == HitType.Unsafe) {
                KillTweens();
                Vibrate();
                _onVehicleDamage.InvokeSafe();
                isSalto = true;
            } else if(hitType == HitType.Safe) {
                isSalto = true;
            }

            if(isSalto) {

                _hitParticles.Play();
                _hitAudioSource.Play();
                StopRun();
                SetTriggerState(false);
                Salto();
            }
        }

        private void Vibrate() {

            if(null != _vibrationPreset) {
                VibrationHelper.Vibrate(_vibrationPreset, true);
            }
        }

        private static HitType GetHitType(Component component) {
            if(component.CompareTag("VehicleBody")) {
                return HitType.Unsafe;
            }

            if(component.CompareTag("Bumper") || component.CompareTag("Goat")) {
                return HitType.Safe;
            }

            return HitType.None;
        }
        
        /// <summary>
        /// Any state entry reported to this subscriber marks the goat as flying. From then on,
        /// surface collisions in OnCollisionEnter2D can land it.
        /// </summary>
        void IAnimatorStateEnterSubscriber.OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            OnFlightStateEnter();
        }
        private void OnFlightStateEnter() {
            _isFlying = true;
        }                
    }
}
