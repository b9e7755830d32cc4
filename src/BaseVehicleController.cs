/*
 * Abstract base for a 2D vehicle, driven by a small state machine over a Rigidbody2D. Awake builds
 * the seat map. Init then wires the subsystems in a fixed order, the drivers are seated through
 * InitChuDriver and InitBroDriver, and PostDriverInit measures the total mass. FixedUpdate
 * dispatches on _state. SetState is fed by the damage handler, animation events and delayed
 * coroutines, and it runs a per-state handler before storing the new state and raising
 * onStateChanged. Speed is a tweened target that Boost, Brake, CutEngine, RestartEngine and
 * InitSpeed all drive through SetTargetSpeed, while subclasses supply Move, the Engine and the
 * jump and hover actions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;
using DALRITRO.Utilities;

public abstract class BaseVehicleController : MonoBehaviour
{
    /// <summary>
    /// These events forward to _damageHandler, which exists only after Init runs
    /// InitDamageHandlers, so subscribing earlier dereferences null.
    /// </summary>
    public event Action<IVehicleDamager> onUsualHit
    {
        add => _damageHandler.onUsualHit += value;
        remove => _damageHandler.onUsualHit -= value;
    }

    public event Action<IVehicleDamager> onUsualDamage
    {
        add => _damageHandler.onUsualDamage += value;
        remove => _damageHandler.onUsualDamage -= value;
    }

    public event Action onRepair
    {
        add => _damageHandler.onRepair += value;
        remove => _damageHandler.onRepair -= value;
    }

    public event Action<ISnowfaceExciter> onSnowfaceExcite;

    public event Action<VehicleState> onStateChanged;

    public event Action<bool> onRidableSurface;
    public event Action<float> onLongJump;
    public event Action onHornUse;

    public CarName carName => _carName.value;
    public VehicleState state => _state;

    public ChuDriverController chuDriver => _chuDriver;
    public BroDriverController broDriver => _broDriver;
    public VehiclePreset config => _config;

    public Rigidbody2D bodyRigidbody => _bodyRigidbody;
    public Transform forcePoint => _forcePoint;
    public Transform bubblePoint => _bubblePoint;
    public Transform trailerPoint => _trailerPoint;
    public ModificatorController modificatorController => _modificatorController;
    public VehicleCameraController cameraController => _cameraController;
    public VehicleHeadlightController headlight => _headlight;

    public Vector2 velocity => _bodyRigidbody.velocity;

    public VehicleCondition condition
    {
        get => _condition;
        set => _condition = value;
    }

    public Transform root => _root;
    public BaseSidecarController sidecar => _sidecar;
    public float totalMass => _totalMass;

    public virtual float targetHeight => _targetHeight;

    public IVehicleDamager lastHitDamager => _damageHandler.lastHitDamager;
    public float maxSpeed => _config.boosterSpeed;
    public float normalSpeed => _config.normalSpeed;
    public float jumpFactor
    {
        get => _jumpFactor;
        set => _jumpFactor = value;
    }
    public float targetSpeedFactor
    {
        get => _targetSpeedFactor;
        set => _targetSpeedFactor = value;
    }
    public float targetSpeed => _targetSpeed;
    public int damage => _damageHandler.damage;
    /// <summary>
    /// One more than the handler's maximum damage, so a maxDamage of 2 gives 3 lives.
    /// </summary>
    public int maxLives => _damageHandler.maxDamage + 1;

    /// <summary>
    /// Stored as an Animator bool rather than a field, so reads return whatever the animator
    /// currently holds.
    /// </summary>
    public bool keepAlive
    {
        get => _animator.GetBool(kKeepAliveBoolHash);
        set => _animator.SetBool(kKeepAliveBoolHash, value);
    }

    public bool isControllable
    {
        get => _condition.isControllable;
        set => _condition.isControllable = value;
    }

    /// <summary>
    /// The getter is also true while the static VehicleDamagerHelper.isProtected is set, but the
    /// setter only changes the local flag.
    /// </summary>
    public bool isInvulnerable
    {
        get => _isInvulnerable || VehicleDamagerHelper.isProtected;
        set => _isInvulnerable = value;
    }
    public VehicleHornController horn => _hornController;
    /// <summary>
    /// Local flag only; OnBodyTrigger uses it, so the global protection does not block body-trigger
    /// damage.
    /// </summary>
    protected bool isPartiallyInvulnerable => _isInvulnerable;

    /// <summary>
    /// Filled in Awake from _seats, keyed by each seat's name; a duplicate name overwrites the
    /// earlier seat.
    /// </summary>
    protected Dictionary<PlayerName, Seat> _seatsMap = new Dictionary<PlayerName, Seat>(Comparers.PlayerNameComparer);
    protected float _jumpFactor = 1f;
    protected float _targetSpeedFactor = 1f;

    /// <summary>
    /// Captured from the loop source's volume in InitEngine.
    /// </summary>
    protected float _engineLoopMaxVolume = 1f;

    /// <summary>
    /// Parameter hashes are computed once and shared by all instances.
    /// </summary>
    protected static readonly int kRideTriggerHash = Animator.StringToHash("Ride");
    protected static readonly int kBrakeTriggerHash = Animator.StringToHash("Brake");
    protected static readonly int kRepairTriggerHash = Animator.StringToHash("Repair");
    protected static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");
    protected static readonly int kKeepAliveBoolHash = Animator.StringToHash("KeepAlive");

    [SerializeField]
    CarNameStableEnum _carName;
    [SerializeField]
    protected VehiclePreset _config;

    [Header("Audio")]
    [SerializeField]
    protected VehicleAudioPreset _audioPreset;
    [SerializeField]
    protected AudioSource _engineStartSource;
    [SerializeField]
    protected AudioSource _engineLoopSource;
    [SerializeField]
    protected AudioSource _highSuspensionSource;
    [SerializeField]
    protected AudioSource _lowSuspensionSource;
    [SerializeField]
    protected AudioSource _slideSource;
    [SerializeField]
    protected BaseAudioClipPlayer _damageAudioPlayer;

    [Header("Helpers")]
    [SerializeField]
    protected Transform _forcePoint;
    [SerializeField]
    protected Transform _bubblePoint;
    [SerializeField]
    protected Transform _trailerPoint;
    [SerializeField]
    protected BodyTriggerController _bodyTrigger;
    [SerializeField]
    protected GameObject _specialTriggerHolder;

    [Header("Parts")]
    [SerializeField]
    protected Animator _animator;
    [SerializeField]
    protected Rigidbody2D _bodyRigidbody;
    [SerializeField]
    protected Collider2D _crashCollider;
    [SerializeField]
    protected BaseSidecarController _sidecar;
    [SerializeField]
    protected ModificatorController _modificatorController;
    [SerializeField]
    protected VehicleHornController _hornController;
    [SerializeField]
    protected ParticleSystem[] _debrisParticles;
    [SerializeField]
    protected Seat[] _seats;

    protected VehicleState _state;
    protected ChuDriverController _chuDriver;
    protected BroDriverController _broDriver;
    protected VehicleCondition _condition;

    protected VehicleHeadlightController _headlight;
    protected VehicleCameraController _cameraController;
    protected VehicleDamageHandler _damageHandler;

    protected Transform _root;

    /// <summary>
    /// A non-null handle means that delayed check is already pending, and the handle is what stops
    /// a second one from starting.
    /// </summary>
    protected Coroutine _stuckCoroutine;
    protected Coroutine _rollBackCoroutine;
    protected Coroutine _jumpCheckCoroutine;

    /// <summary>
    /// Only one speed tween runs at a time; each SetTargetSpeed kills the previous one before
    /// starting.
    /// </summary>
    protected Tween _targetSpeedTween;

    protected float _totalMass;
    protected float _targetSpeed;
    protected float _targetAngle;
    protected float _targetHeight;

    protected bool _isInvulnerable;

    public abstract BaseDriverCrashThrowController InstantiateDriverCrashThrowController(GameObject target);
    public abstract void Jump(JumperModificatorPreset preset);
    public abstract void SlamDown(Vector2 velocity);
    public abstract void Hover(float height, float takeoffDuration, float keepDuration);
    protected abstract void Move();

    protected abstract Engine engine { get; }

    protected virtual void Awake()
    {
        InitSeatsMap();
    }

    /// <summary>
    /// Killing the tween stops it writing _targetSpeed after destruction. The BubblePowerup event
    /// is static, so without unsubscribing it would keep calling this destroyed object.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _targetSpeedTween.KillSafe(false);

        UnsubscribeBubblePowerup();
        UnsubscribeBodyTrigger();

        engine?.Clear();
    }

    protected virtual void Update()
    {

    }

    /// <summary>
    /// Crashed, RolledBack, Stuck and Fallen do nothing per physics step. Crashed_Alive only moves,
    /// skipping the rollback check, engine update and animation speed.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        switch (_state)
        {
            case VehicleState.Normal:
                UpdateNormalState();
                break;

            case VehicleState.Crashed_Alive:
                Move();
                break;

            case VehicleState.AlmostStuck:
                CheckStuck();
                break;
        }
    }

    /// <summary>
    /// Order matters: _damageHandler must exist before SubscribeBubblePowerup hooks onUsualDamage,
    /// and the camera controller before CheckRollback can pin it. InitSpeed starts the opening
    /// speed tween. Setting enabled lets Update and FixedUpdate run.
    /// </summary>
    public virtual void Init(Transform root, VehicleEffectsContainer effectsContainer)
    {
        enabled = true;
        _root = root;
        NormalizeInertia();
        InitEngine();
        InitDamageHandlers();
        InitCondition();
        InitCameraController();
        SubscribeBodyTrigger();
        InitSidecar();
        InitSpeed();
        InitHorn();
        InitHeadlight();
        _modificatorController.Init(this);

        SubscribeBubblePowerup();
    }

    /// <summary>
    /// Must run after both drivers are seated so the mass covers them. Until then _totalMass is 0,
    /// which makes the brake torque zero.
    /// </summary>
    public void PostDriverInit()
    {
        _sidecar.PostDriverInit();
        _totalMass = DALRITRO.Utilities.Physics2DUtility.CalculateTotalMass(transform, false, true, false);
    }

    public void OverrideDamage(int damage) => _damageHandler.OverrideDamage(damage);

    /// <summary>
    /// Returns null when no seat matches the name.
    /// </summary>
    public Seat GetSeat(PlayerName name)
    {
        _seatsMap.TryGetValue(name, out Seat seat);
        return seat;
    }

    public void InitChuDriver(ChuDriverController driver)
    {
        InitDriver(driver);
        _chuDriver = driver;
    }

    public void InitBroDriver(BroDriverController driver)
    {
        InitDriver(driver);
        _broDriver = driver;
    }

    /// <summary>
    /// Ramps to boosterSpeed over accelerationDuration, holds for keepDuration, then returns to
    /// normalSpeed over the preset's acceleration time. The boosted flag makes CutEngine ignore
    /// calls.
    /// </summary>
    public virtual void Boost(float accelerationDuration, float keepDuration)
    {
        var normalSpeed = _config.normalSpeed;
        var normalAcceleration = _config.accelerationDuration;
        var maxSpeed = _config.boosterSpeed;

        _condition.isSpeedControllable = true;
        _condition.isSpeedBoosted = true;
        _condition.isEngineWorking = true;

        SetTargetSpeed(maxSpeed, accelerationDuration, keepDuration, normalSpeed, normalAcceleration);
        _cameraController.RunSpeedZooming(maxSpeed);
    }

    /// <summary>
    /// The impulse torque is negative and scaled by total mass, with its size taken from the
    /// current speed mapped through the preset's brake speed and torque ranges. A running engine
    /// drops to the given speed, holds, and recovers to normal. A dead engine decelerates to 0 and
    /// then loses speed control.
    /// </summary>
    public void Brake(float speed, float decelerationDuration, float keepDuration)
    {
        var brakeTorqueRange = _config.brakeTorqueRange;
        var brakeTorqueSpeedRange = _config.brakeTorqueSpeedRange;
        var brakeDownForce = _config.brakeDownForce;

        var mySpeed = _bodyRigidbody.velocity.magnitude;
        var brakeTorque = -_totalMass * DALRITRO.Math.MathExt.LerpClamp(mySpeed, brakeTorqueSpeedRange, brakeTorqueRange);

        _bodyRigidbody.AddTorque(brakeTorque, ForceMode2D.Impulse);

        _animator.SetTrigger(kBrakeTriggerHash);

        if (_condition.isEngineWorking)
            SetTargetSpeed(speed, decelerationDuration, keepDuration, _config.normalSpeed, _config.accelerationDuration);
        else
            SetTargetSpeed(0, decelerationDuration, 0, () => _condition.isSpeedControllable = false);
    }

    /// <summary>
    /// Ignored while invulnerable (including global protection), while boosted, or when the engine
    /// is already off. Speed control is dropped only once the tween reaches 0.
    /// </summary>
    public virtual void CutEngine(float decelerationDuration)
    {
        if (isInvulnerable)
            return;

        if (_condition.isSpeedBoosted || !_condition.isEngineWorking)
            return;

        _condition.isEngineWorking = false;

        SetTargetSpeed(0, decelerationDuration, 0, () => _condition.isSpeedControllable = false);
    }

    /// <summary>
    /// No-op while running; otherwise it tweens from the current target speed back to normalSpeed.
    /// </summary>
    public virtual void RestartEngine()
    {
        if (_condition.isEngineWorking)
            return;

        _condition.isEngineWorking = true;
        _condition.isSpeedControllable = true;

        var speed = _config.normalSpeed;
        var duration = _config.accelerationDuration;

        SetTargetSpeed(speed, duration);
    }

    /// <summary>
    /// Only the Crashed state blocks the horn; Crashed_Alive can still use it.
    /// </summary>
    public void Horn()
    {
        if (VehicleState.Crashed != _state)
        {
            _hornController.Horn();
            onHornUse.InvokeSafe();
        }
    }

    public void Repair() => _damageHandler.Repair();

    public virtual void ExciteSnowface(ISnowfaceExciter exciter)
    {
        onSnowfaceExcite.InvokeSafe(exciter);
    }

    protected virtual void InitCondition() => _condition = VehicleCondition.Default;

    /// <summary>
    /// The dictionary indexer throws if no seat matches the driver's player name. The seat is
    /// initialised before the driver receives it.
    /// </summary>
    protected void InitDriver(BaseDriverController driver)
    {
        var playerName = driver.playerName;
        var seat = _seatsMap[playerName];

        seat.Init(driver);
        driver.Init(this, seat);
    }

    /// <summary>
    /// The rollback check runs first, then the engine frequency update, then the subclass movement,
    /// then animation speed.
    /// </summary>
    protected void UpdateNormalState()
    {
        CheckRollback();

        engine.Update();
        Move();
        UpdateVehicleAnimationSpeed();
    }

    /// <summary>
    /// Dereferences both drivers and the sidecar, so both InitChuDriver and InitBroDriver must have
    /// run first.
    /// </summary>
    protected void CrashInternal()
    {
        gameObject.layer = SmartTagsAndLayers.Layers.Car.Get;

        _chuDriver.Crash();
        _broDriver.Crash();
        _sidecar.Crash();
    }

    protected virtual void InitEngine()
    {
        _engineLoopMaxVolume = _engineLoopSource.volume;
    }

    /// <summary>
    /// Uses only the local invulnerability flag, not the global protection.
    /// </summary>
    protected virtual void OnBodyTrigger(IVehicleDamager damager)
    {
        if (isPartiallyInvulnerable)
            return;

        _damageHandler.HandleDamager(damager);
    }

    protected virtual void HandleCrash()
    {
        _modificatorController.UnuseAll();
        StopEngineSound();
    }

    /// <summary>
    /// Unlike HandleCrash, the vehicle stays ridable and stabilises against the surface, matching
    /// FixedUpdate still calling Move in Crashed_Alive.
    /// </summary>
    protected virtual void HandleCrash_Alive()
    {
        gameObject.layer = SmartTagsAndLayers.Layers.Car.Get;
        _modificatorController.UnuseAll();
        StopEngineSound();

        _condition.isRidable = true;
        _condition.stabilizationMode = VehicleCondition.StabilizationMode.Surface;
    }

    /// <summary>
    /// Stops debris emission, freezes the animation and fades the engine. FixedUpdate then runs
    /// CheckStuck each step.
    /// </summary>
    protected virtual void HandleAlmostStuck()
    {
        SetParticlesEmissionState(false);
        UpdateAnimationSpeed(0f);
        StopEngineSound();
    }

    /// <summary>
    /// Each fail handler prepares the shared fail controller with its fail type before running it.
    /// </summary>
    protected virtual void HandleStuck()
    {
        var controller = BaseRaceManager.I.failController;
        controller.Prepare(FailType.Stuck);
        controller.Run();
    }

    protected virtual void HandleRollBack()
    {
        var controller = BaseRaceManager.I.failController;
        controller.Prepare(FailType.Rollback);
        controller.Run();
        StopEngineSound();
    }

    /// <summary>
    /// Also marks the vehicle unridable, which zeroes the animator speed unless it is still
    /// controllable.
    /// </summary>
    protected virtual void HandleFallen()
    {
        var controller = BaseRaceManager.I.failController;
        controller.Prepare(FailType.Fallen);
        controller.Run();
        StopEngineSound();

        _condition.isRidable = false;
    }

    /// <summary>
    /// Invoked from animation events.
    /// </summary>
    protected virtual void AnimEvent_Crash()
    {
        SetState(VehicleState.Crashed);
    }

    protected virtual void AnimEvent_Crash_KeepAlive()
    {
        SetState(VehicleState.Crashed_Alive);
    }

    /// <summary>
    /// Starts a single delayed MarkAsStuck once horizontal velocity is about zero. MarkAsStuck only
    /// promotes the state if it is still AlmostStuck when the delay ends.
    /// </summary>
    protected virtual void CheckStuck()
    {
        if (Mathf.Approximately(_bodyRigidbody.velocity.x, 0f) && null == _stuckCoroutine)
            _stuckCoroutine = StartCoroutine(CoroutineUtility.DelayedAction(MarkAsStuck, _config.stuckDuration));
    }

    /// <summary>
    /// Only x velocity below -0.1 counts as rolling back, so -0.05 takes the else branch and
    /// cancels any pending rollback. A rollback also needs the vehicle to be ridable and
    /// controllable. It pins the camera until it fires or is cancelled.
    /// </summary>
    protected virtual void CheckRollback()
    {
        var cameraPinDuration = ConfigManager.I.profile.gameplay.race.other.vehicleCameraPinDuration;

        if (_bodyRigidbody.velocity.x < -0.1f)
        {
            if (_condition.isRidable && _condition.isControllable && null == _rollBackCoroutine)
            {
                _rollBackCoroutine = StartCoroutine(CoroutineUtility.DelayedAction(MarkAsRolledBack, _config.rollBackDuration));
                _cameraController.SetPinned(cameraPinDuration);
            }
        }
        else
        {
            if (null != _rollBackCoroutine)
            {
                CoroutineUtility.StopCoroutineSafe(this, ref _rollBackCoroutine);
                _cameraController.UnsetPinned(cameraPinDuration);
            }
        }
    }

    /// <summary>
    /// The handler runs before _state is assigned, so handlers still see the previous state. Normal
    /// has no handler and is only stored.
    /// </summary>
    protected void SetState(VehicleState state)
    {
        switch (state)
        {
            case VehicleState.Crashed:
                HandleCrash();
                break;

            case VehicleState.Crashed_Alive:
                HandleCrash_Alive();
                break;

            case VehicleState.RolledBack:
                HandleRollBack();
                break;

            case VehicleState.AlmostStuck:
                HandleAlmostStuck();
                break;

            case VehicleState.Stuck:
                HandleStuck();
                break;

            case VehicleState.Fallen:
                HandleFallen();
                break;
        }

        _state = state;

        onStateChanged.InvokeSafe(_state);
    }

    /// <summary>
    /// Tweens from the current _targetSpeed after delay, so a new call continues smoothly from
    /// wherever the killed tween left off.
    /// </summary>
    protected void SetTargetSpeed(float speed, float duration, float delay = 0f, TweenCallback onComplete = null)
    {
        _targetSpeedTween.KillSafe(false);

        _targetSpeedTween =
            DOTween.To(() => _targetSpeed, x => _targetSpeed = x, speed, duration)
                   .SetDelay(delay)
                   .OnComplete(onComplete);
    }

    /// <summary>
    /// Sequence: reach speed1 over duration1, wait delay, then reach speed2 over duration2.
    /// onComplete fires only after both phases finish.
    /// </summary>
    protected void SetTargetSpeed(float speed1, float duration1, float delay, float speed2, float duration2, TweenCallback onComplete = null)
    {
        _targetSpeedTween.KillSafe(false);

        _targetSpeedTween =
            DOTween.Sequence()
                   .Append(DOTween.To(() => _targetSpeed, x => _targetSpeed = x, speed1, duration1))
                   .Append(DOTween.To(() => _targetSpeed, x => _targetSpeed = x, speed2, duration2).SetDelay(delay))
                   .OnComplete(onComplete);
    }

    protected void RiseOnRidableSurface(bool state)
    {
        onRidableSurface.InvokeSafe(state);
    }

    /// <summary>
    /// Accumulates frame time while the vehicle is not jumpable. It raises onLongJump once, when
    /// the elapsed time reaches longJumpHalfDuration while still rising; with 0.5 that is after
    /// about 0.5 s if y velocity is positive. It ends quietly on landing.
    /// </summary>
    protected IEnumerator CheckJumpDurationCoroutine()
    {
        var duration = 0f;

        while (!_condition.isJumpable)
        {
            if (duration >= _config.longJumpHalfDuration && _bodyRigidbody.velocity.y > 0f)
            {
                onLongJump.InvokeSafe(duration);
                yield break;
            }

            duration += Time.deltaTime;

            yield return null;
        }
    }

    void InitHorn()
    {
        _hornController.Init(_audioPreset);
    }

    void InitHeadlight()
    {
        // The headlight is optional and stays null when no child has one.
        _headlight = GetComponentInChildren<VehicleHeadlightController>();

        if (null != _headlight)
            _headlight.Init();
    }

    /// <summary>
    /// The target jumps straight to startSpeed, then tweens to normalSpeed after startSpeedDelay.
    /// </summary>
    void InitSpeed()
    {
        var normalSpeed = _config.normalSpeed;
        var startSpeed = _config.startSpeed;
        var startDelay = _config.startSpeedDelay;
        var startDuration = _config.startSpeedDuration;

        _targetSpeed = startSpeed;

        SetTargetSpeed(normalSpeed, startDuration, startDelay);
    }

    void InitSeatsMap()
    {
        for (int i = 0, count = _seats.Length; i < count; i++)
        {
            var seat = _seats[i];
            _seatsMap[seat.name] = seat;
        }
    }

    void InitCameraController()
    {
        var camera = BaseRaceManager.I.camera;
        _cameraController = new VehicleCameraController(this, camera);
    }

    void InitDamageHandlers()
    {
        _damageHandler = new VehicleDamageHandler(this, _animator, SetState);
    }

    void InitSidecar()
    {
        _sidecar.Init(OnSidecarStateChange);
    }

    void UpdateVehicleAnimationSpeed()
    {
        // Maps body speed from the reference range onto the animator speed range.
        var currentSpeed = DALRITRO.Math.MathExt.LerpClamp(_bodyRigidbody.velocity.magnitude, _config.animationSpeedRefRange, _config.animationSpeedRange);
        UpdateAnimationSpeed(currentSpeed);
    }

    void UpdateAnimationSpeed(float speed)
    {
        // The animator gets zero unless the vehicle is controllable or ridable, but the drivers
        // always receive the raw value.
        var animSpeed = _condition.isControllable || _condition.isRidable ? speed : 0f;
        _animator.SetFloat(kSpeedFloatHash, animSpeed);

        _chuDriver.UpdateAnimationSpeed(speed);
        _broDriver.UpdateAnimationSpeed(speed);
    }

    /// <summary>
    /// Includes inactive children, so every child Rigidbody2D gets inertia 1.
    /// </summary>
    void NormalizeInertia()
    {
        var bodyParts = GetComponentsInChildren<Rigidbody2D>(true);

        foreach (var part in bodyParts)
            part.inertia = 1f;
    }

    /// <summary>
    /// Guards against the state having left Normal during the delay.
    /// </summary>
    void MarkAsRolledBack()
    {
        if (VehicleState.Normal == _state)
            SetState(VehicleState.RolledBack);
    }

    /// <summary>
    /// Guards against the state having left AlmostStuck during the delay.
    /// </summary>
    void MarkAsStuck()
    {
        if (VehicleState.AlmostStuck == _state)
            SetState(VehicleState.Stuck);
    }

    void StopEngineSound()
    {
        // Fades the loop to zero over engineStopDuration, then mutes it.
        _engineLoopSource.DOFade(0, _audioPreset.engineStopDuration).OnComplete(() => _engineLoopSource.mute = true);
    }

    void SetParticlesEmissionState(bool state)
    {
        for (int i = 0, count = _debrisParticles.Length; i < count; i++)
        {
            var emisstion = _debrisParticles[i].emission;
            emisstion.enabled = state;
        }
    }

    /// <summary>
    /// True removes the sidecar's mass from the body and false adds it back. With a body of 10 and
    /// a sidecar of 3, true gives 7. Calls must alternate or the mass drifts.
    /// </summary>
    void OnSidecarStateChange(bool state)
    {
        var mass = _bodyRigidbody.mass;

        if (state)
            mass -= _sidecar.totalMass;
        else
            mass += _sidecar.totalMass;

        _bodyRigidbody.mass = mass;
    }

    /// <summary>
    /// Only the powerup switching on restarts the engine; switching off does nothing here.
    /// </summary>
    void OnBubblePowerupStateChanged(bool state)
    {
        if(state)
        {
            RestartEngine();
        }
    }

    void OnUsualDamage(IVehicleDamager damager)
    {
        _damageAudioPlayer.Play();
    }

    void SubscribeBodyTrigger()
    {
        _bodyTrigger.onDamagerHit += OnBodyTrigger;
        _bodyTrigger.onSnowfaceExcite += ExciteSnowface;
    }

    void UnsubscribeBodyTrigger()
    {
        _bodyTrigger.onDamagerHit -= OnBodyTrigger;
        _bodyTrigger.onSnowfaceExcite -= ExciteSnowface;
    }

    /// <summary>
    /// Besides the static powerup event, this also hooks the damage sound, so it must run after the
    /// damage handler exists.
    /// </summary>
    void SubscribeBubblePowerup()
    {
        BubblePowerup.onStateChange += OnBubblePowerupStateChanged;
        onUsualDamage += OnUsualDamage;
    }

    void UnsubscribeBubblePowerup()
    {
        BubblePowerup.onStateChange -= OnBubblePowerupStateChanged;
        onUsualDamage -= OnUsualDamage;
    }

    /// <summary>
    /// Holds an engine frequency that defaults to 1 and is recomputed by subclasses on each Update.
    /// </summary>
    protected abstract class Engine
    {
        public float freq => _freq;

        public abstract void Update();

        public virtual void Clear()
        { }

        protected float _freq = 1f;
    }

    protected abstract class Engine<T> : Engine where T : BaseVehicleController
    {
        protected T _owner;
        protected VehiclePreset _config;

        public virtual void Init(T owner)
        {
            _owner = owner;
            _config = owner._config;
        }

        /// <summary>
        /// Frequency follows vertical velocity, mapped from engineVertSpeedLimit onto
        /// engineVertSpeedFreq.
        /// </summary>
        public override void Update()
        {
            var speed = _owner._bodyRigidbody.velocity.y;

            var limitRange = _config.engineVertSpeedLimit;
            var freqRange = _config.engineVertSpeedFreq;

            _freq = DALRITRO.Math.MathExt.LerpClamp(speed, limitRange, freqRange);
        }
    }
}
