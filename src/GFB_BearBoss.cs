/*
 * Runs a boss that rides next to the player vehicle. It works as a state machine over
 * GFB_BearBossHelper.State: it moves a machine between the Distant, Close and Offscreen points and
 * drops a dipper on the vehicle. Init must run first, because it caches the vehicle, the camera
 * anchors and the contact filters and subscribes to events; Run then places the boss at the left
 * camera edge and sends it toward Distant in Fast mode. Events from the machine, dipper, trigger,
 * timers and vehicle move the state along: reaching Distant starts an approach timer, reaching
 * Close schedules an attack, and an obstacle hit sends it back to Distant. A forward BridgeStart
 * ray or a vehicle failure makes it retreat, and it is then pinned off-view until a backward ray
 * finds BridgeEnd.
 */
using System.Collections;
using Race;
using DALRITRO;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public class GFB_BearBoss : MonoBehaviour
{
    /// <summary>
    /// Cached ray directions for SampleIdentityTrigger: right is forward, left is backward.
    /// </summary>
    private static readonly Vector2 kVector2Left = Vector2.left;
    private static readonly Vector2 kVector2Right = Vector2.right;

    /// <summary>
    /// Trigger hashes for hit and anger reactions and for the speed transitions the mode property
    /// fires.
    /// </summary>
    private static readonly int kHitTriggerHash = Animator.StringToHash("Hit");
    private static readonly int kAngerTriggerHash = Animator.StringToHash("Anger");
    private static readonly int kSpeedUpTriggerHash = Animator.StringToHash("SpeedUp");
    private static readonly int kSlowDownTriggerHash = Animator.StringToHash("SlowDown");

    private static readonly int kLiftDipperTriggerHash = Animator.StringToHash("LiftDipper");
    private static readonly int kDropDipperTriggerHash = Animator.StringToHash("DropDipper");
    private static readonly int kLowerDipperTriggerHash = Animator.StringToHash("LowerDipper");

    /// <summary>
    /// Internal animator parameters, which are only cleared by ResetAnimator here.
    /// </summary>
    private static readonly int kInternal_IsHotBoolHash = Animator.StringToHash("Internal_IsHot");
    private static readonly int kInternal_IsFastBoolHash = Animator.StringToHash("Internal_IsFast");
    private static readonly int kInternal_DipperTimeFloatHash = Animator.StringToHash("Internal_DipperTime");

    /// <summary>
    /// States that ResetAnimator forces through AnimatorUtility.PlayDefaults so the animator
    /// restarts from these poses after a retreat.
    /// </summary>
    private static readonly int kMachineColdStateHash = Animator.StringToHash("MachineCold");
    private static readonly int kDipperDownIdleStateHash = Animator.StringToHash("DipperDownIdle");
    private static readonly int kDriverRideNormalStateHash = Animator.StringToHash("DriverRideNormal");
    private static readonly int kMachineRideNormalStateHash = Animator.StringToHash("MachineRideNormal");

    /// <summary>
    /// onHit is raised from HandleHit; onReturn is raised once, on the first Distant arrival after
    /// Return.
    /// </summary>
    public event System.Action onHit;
    public event System.Action onReturn;

    [Header("Main")]
    [SerializeField] private Animator _animator;
    [SerializeField] private GFB_BearBossCameraController _cameraController;
    [SerializeField] private GFB_Machine _machine;
    [SerializeField] private GFB_Dipper _dipper;
    [SerializeField] private GFB_HitWave _hitWave;
    [SerializeField] private GFB_DamagersController _damagers;

    [Header("Behaviour")]
    [SerializeField] private GFB_DipperVehicleTrigger _vehicleDipperTrigger;
    [SerializeField] private GFB_ObstacleHitTrigger _obstacleHitTrigger;

    [Header("Positioning")]
    [SerializeField] private Transform _appearPoint;

    [Header("Audio")]
    [SerializeField] private GFB_BearBossAudioController _audioController;
    [SerializeField] private BaseAudioClipPlayer _roarAudio;
    [SerializeField] private BaseAudioClipPlayer _fistHitAudio;
    [SerializeField] private BaseAudioClipPlayer _damageAudio;

    [Header("Movement")]
    [SerializeField] private float _speedUpDistanceThreshold = 0.1f;
    [SerializeField] private float _slowDownDistanceThreshold = 0.1f;
    [SerializeField] private float _speedUpSpeedThreshold = 0.25f;
    [SerializeField] private float _slowDownSpeedThreshold = 0.05f;

    /// <summary>
    /// The approach delay is run at Distant; the hit delay elapses after reaching Close before
    /// TryAttack; the range delay is the extra wait when the vehicle is not under the dipper.
    /// </summary>
    [SerializeField] private float _approachAwaitDuration = 5f;
    [SerializeField] private float _hitAttackAwaitDuration = 1f;
    [SerializeField] private float _rangeAttackAwaitDuration = 2f;

    /// <summary>
    /// Box size given to SurfaceHelper.SampleBox when Appear finds the ground height.
    /// </summary>
    [SerializeField] private Vector2 _samplingBoxSize = new Vector2(1f, 1f);

    private const float kIdentityRaycastDistance = 10f;

    /// <summary>
    /// Static, so all instances share this buffer; at most 32 hits per raycast are read.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[32];

    /// <summary>
    /// Both start at None, so the first assignment through their properties always counts as a
    /// change and applies its side effects.
    /// </summary>
    private GFB_BearBossHelper.Mode _mode = GFB_BearBossHelper.Mode.None;
    private GFB_BearBossHelper.Point _destination = GFB_BearBossHelper.Point.None;
    private GFB_BearBossHelper.State _state;

    private GameObject _gameObject;
    private Transform _transform;

    private ContactFilter2D _surfaceContactFilter;
    private ContactFilter2D _identityContactFilter;

    private WunderCameraAnchors _cameraAnchors;
    private BaseVehicleController _vehicle;
    private Coroutine _retreatedCoroutine;

    /// <summary>
    /// Reference distance for leaving Fast mode. It is set to the current distance on entering Fast
    /// and shifted by the offset difference whenever the destination changes between two real
    /// points.
    /// </summary>
    private float _underrunDistance;
    /// <summary>
    /// Horizontal gap between the boss's scene position and _appearPoint; it is measured in Init
    /// and re-applied relative to the camera's left edge.
    /// </summary>
    private float _appearOffset;

    /// <summary>
    /// Set by InitBehaviour and never cleared here; until then UpdateMode does nothing.
    /// </summary>
    private bool _isControllingMode;
    private bool _hasReturned;

    private CooldownTimer _attackAwait = new CooldownTimer();
    private CooldownTimer _approachAwait = new CooldownTimer();

    /// <summary>
    /// Cleared by Leave so that the pending Return after a retreat does nothing.
    /// </summary>
    private bool _canReturn = true;

    /// <summary>
    /// Changes reach the machine and the animator only on a real change. The opposite speed trigger
    /// is reset so a stale queued transition cannot fire after the new one. StartRetreat writes
    /// _mode directly, which skips these side effects.
    /// </summary>
    private GFB_BearBossHelper.Mode mode
    {
        get => _mode;

        set
        {
            if (value != _mode)
            {
                _mode = value;
                _machine.mode = _mode;

                switch (_mode)
                {
                    case GFB_BearBossHelper.Mode.Normal:
                        _animator.ResetTrigger(kSpeedUpTriggerHash);
                        _animator.SetTrigger(kSlowDownTriggerHash);
                        break;

                    case GFB_BearBossHelper.Mode.Fast:
                        _animator.ResetTrigger(kSlowDownTriggerHash);
                        _animator.SetTrigger(kSpeedUpTriggerHash);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Besides forwarding the point to the machine and the camera controller, a move between two
    /// real points shifts _underrunDistance by the difference in machine offsets. For example,
    /// going from an offset of 1 to an offset of 3 adds 2, so the Fast-to-Normal test measures
    /// against the new target.
    /// </summary>
    private GFB_BearBossHelper.Point destination
    {
        get => _destination;

        set
        {
            if (value != _destination)
            {
                var source = _destination;
                _destination = value;

                _machine.destination = _destination;
                _cameraController.destination = _destination;

                if (source != GFB_BearBossHelper.Point.None && _destination != GFB_BearBossHelper.Point.None)
                {
                    var sourceOffset = _machine.GetOffset(source);
                    var destOffset = _machine.GetOffset(_destination);

                    _underrunDistance += destOffset - sourceOffset;
                }
            }
        }
    }

    #region Unity Methods

    /// <summary>
    /// Runs before Init, so it touches only serialized references: the dipper trigger is enabled
    /// and obstacle hits are routed to OnObstacleHit.
    /// </summary>
    private void Awake()
    {
        _vehicleDipperTrigger.enabled = true;
        _obstacleHitTrigger.Init(OnObstacleHit);
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// While Retreated, RetreatedCoroutine drives the position, so per-frame logic, mode control
    /// and bridge detection are all skipped.
    /// </summary>
    private void Update()
    {
        if (_state != GFB_BearBossHelper.State.Retreated)
        {
            UpdateMode();
            UpdateLogic();

            CheckBridgeStart();
        }
    }

    #endregion Unity Methods

    #region API

    /// <summary>
    /// Perform post-creation but pre-active state initialization.
    /// </summary>
    public void Init(BaseVehicleController vehicle)
    {
        // The object is deactivated right after the camera controller is set up, so no Update runs
        // until Appear reactivates it.
        _gameObject = gameObject;
        _transform = transform;
        _vehicle = vehicle;

        var camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
        _cameraAnchors = camera.anchors;

        _cameraController.Init();
        _gameObject.SetActive(false);
        _audioController.Init();
        _machine.Init(_vehicle);
        _hitWave.Init();

        // InitCameraOffsets must read the transform before Appear moves it, and Subscribe needs
        // _vehicle, which is why these calls come last.
        InitCameraOffsets();
        InitRaycast();
        Subscribe();
    }

    /// <summary>
    /// Start appearance behaviour.
    /// </summary>
    public void Run(GFB_BearBossHelper.State state)
    {
        // Appear activates the object first; InitBehaviour then sets the state and sends the boss
        // toward Distant in Fast mode.
        Appear();
        InitBehaviour(state);
    }

    /// <summary>
    /// Appare BEAR after transformation (STATE BUG FIX)
    /// </summary>
    public void SetActive()
    {
        // Forces the Active state and replays the Distant-arrival logic with the machine's current
        // location, so a boss already at Distant starts its approach timer without waiting for
        // another OnLocationReached.
        _state = GFB_BearBossHelper.State.Active;
        HandleActiveLogic(_machine.location);
    }

    #endregion API

    #region Behaviour

    private void InitBehaviour(GFB_BearBossHelper.State state)
    {
        _state = state;
        destination = GFB_BearBossHelper.Point.Distant;
        mode = GFB_BearBossHelper.Mode.Fast;
        _isControllingMode = true;
    }

    private void Appear()
    {
        // SampleBox takes the position by ref. The x is written back afterwards so only the
        // sampled y is kept, and that y is raised by 0.01.
        var validPosition = new Vector2(_cameraAnchors[WunderCamera.Anchor.Left].x + _appearOffset, 0f);
        SurfaceHelper.SampleBox(ref validPosition, _samplingBoxSize);

        validPosition.x = _cameraAnchors[WunderCamera.Anchor.Left].x + _appearOffset;
        validPosition.y += 0.01f;

        _transform.position = validPosition;
        gameObject.SetActive(true);
        _cameraController.enabled = true;
        _audioController.FadeIn();
    }

    public void Leave()
    {
        // Blocking Return first means the retreat that follows is permanent. The damagers are
        // disabled so nothing hurts the vehicle on the way out.
        _canReturn = false;

        _damagers.Disable();
        StartRetreat();
    }    

    /// <summary>
    /// Reached from RetreatedCoroutine after BridgeEnd. _hasReturned makes the next Distant arrival
    /// raise onReturn.
    /// </summary>
    private void Return()
    {
        if (!_canReturn)
        {
            return;
        }

        _hasReturned = true;

        Unlock();
        Run(GFB_BearBossHelper.State.Active);
    }

    private void StartRetreat()
    {
        // Sending the boss Offscreen starts the move out of view. HandleRetreatingLogic then waits
        // for the camera to pass _appearPoint before calling Retreat.
        _mode = GFB_BearBossHelper.Mode.None;
        _state = GFB_BearBossHelper.State.Retreating;
        destination = GFB_BearBossHelper.Point.Offscreen;

        _dipper.Lower();
    }

    private void Retreat()
    {
        // Runs once per retreat, because Lock switches the state to Retreated and stops the Update
        // call to HandleRetreatingLogic.
        Lock();
        _audioController.FadeOut();
    }

#endregion Behaviour

#region Animator

    /// <summary>
    /// Clears every trigger and parameter and forces the default states, so the animator resumes
    /// from a clean pose when Unlock re-enables it.
    /// </summary>
    private void ResetAnimator()
    {
        _animator.ResetTrigger(kHitTriggerHash);
        _animator.ResetTrigger(kAngerTriggerHash);

        _animator.ResetTrigger(kLiftDipperTriggerHash);
        _animator.ResetTrigger(kLowerDipperTriggerHash);
        _animator.ResetTrigger(kDropDipperTriggerHash);

        _animator.ResetTrigger(kSpeedUpTriggerHash);
        _animator.ResetTrigger(kSlowDownTriggerHash);

        _animator.SetBool(kInternal_IsHotBoolHash, false);
        _animator.SetBool(kInternal_IsFastBoolHash, false);

        _animator.SetFloat(kInternal_DipperTimeFloatHash, 0f);

        AnimatorUtility.PlayDefaults(_animator, kMachineColdStateHash);
        AnimatorUtility.PlayDefaults(_animator, kDipperDownIdleStateHash);
        AnimatorUtility.PlayDefaults(_animator, kDriverRideNormalStateHash);
        AnimatorUtility.PlayDefaults(_animator, kMachineRideNormalStateHash);
    }

#endregion Animator

#region Utilities

    private void Lock()
    {
        ResetAnimator();

        _animator.enabled = false;
        _machine.Lock();

        _cameraController.enabled = false;

        // The state is set to Retreated last, so Update stops all regular logic from the next
        // frame.
        _retreatedCoroutine = StartCoroutine(RetreatedCoroutine());

        _state = GFB_BearBossHelper.State.Retreated;
    }

    private void Unlock()
    {
        _machine.Unlock();

        _animator.enabled = true;
    }

    private IEnumerator RetreatedCoroutine()
    {
        // StartCoroutine runs this body up to its first yield before assigning
        // _retreatedCoroutine, so this call sees the handle from any earlier retreat.
        CoroutineUtility.StopCoroutineSafe(this, ref _retreatedCoroutine);

        var offset = new Vector3(_appearOffset, 0f, 0f);
        var isRetreated = true;

        while (isRetreated)
        {
            // Each frame the boss is kept at the top-left camera anchor plus _appearOffset, and a
            // backward ray looks for a BridgeEnd trigger it has passed.
            var newPosition = _cameraAnchors[WunderCamera.Anchor.TopLeft] + offset;
            _transform.position = newPosition;

            var trigger = SampleIdentityTrigger(false);
            if (trigger && trigger.type == LegacyIdentityType.BridgeEnd)
            {
                isRetreated = false;
            }

            yield return null;
        }

        Return();
    }

    /// <summary>
    /// Retreated is already excluded by Update. Excluding Retreating makes StartRetreat run once
    /// per bridge rather than on every frame the trigger stays within ray range.
    /// </summary>
    private void CheckBridgeStart()
    {
        // Filter state. Legacy bugfix!
        switch (_state)
        {
            case GFB_BearBossHelper.State.Retreating:
            case GFB_BearBossHelper.State.Retreated:
                return;
        }

        var trigger = SampleIdentityTrigger(true);

        if (trigger && trigger.type == LegacyIdentityType.BridgeStart)
        {
            StartRetreat();
        }
    }

#endregion Utilities

#region Update Logic

    /// <summary>
    /// For example, in Normal mode with filtered speed 1.4, target 1.0 and distance 0.3, the excess
    /// 0.4 and the distance pass both thresholds. Mode becomes Fast with _underrunDistance 0.3, and
    /// it drops back only when the excess is under 0.05 and the distance is under 0.4. Mode None
    /// never changes here.
    /// </summary>
    private void UpdateMode()
    {
        if (!_isControllingMode)
        {
            return;
        }

        var currentDistance = _machine.filteredDistance;
        var targetSpeed = _machine.targetSpeed;
        var filteredSpeed = _machine.filteredSpeed;

        switch (_mode)
        {
            case GFB_BearBossHelper.Mode.Normal:
                if (filteredSpeed - targetSpeed > _speedUpSpeedThreshold &&
                    currentDistance > _speedUpDistanceThreshold)
                {
                    _underrunDistance = currentDistance;
                    mode = GFB_BearBossHelper.Mode.Fast;
                }
                break;

            case GFB_BearBossHelper.Mode.Fast:
                if (filteredSpeed - targetSpeed < _slowDownSpeedThreshold &&
                    currentDistance - _underrunDistance < _slowDownDistanceThreshold)
                {
                    mode = GFB_BearBossHelper.Mode.Normal;
                }
                break;
        }
    }

    /// <summary>
    /// Only Retreating needs per-frame polling; the other states advance through events.
    /// </summary>
    private void UpdateLogic()
    {
        switch (_state)
        {
            case GFB_BearBossHelper.State.Retreating:
                HandleRetreatingLogic();
                break;
        }
    }

    private void HandleRetreatingLogic()
    {
        // Once the camera's left edge moves past _appearPoint, the boss is out of view and can be
        // locked.
        var offscreenPoint = _appearPoint.position;

        if (_cameraAnchors[WunderCamera.Anchor.Left].x > offscreenPoint.x)
        {
            Retreat();
        }
    }

    /// <summary>
    /// Arrivals in any other state are ignored.
    /// </summary>
    private void HandleLocationChange(GFB_BearBossHelper.Point location)
    {
        switch (_state)
        {
            case GFB_BearBossHelper.State.Active:
                HandleActiveLogic(location);
                break;

            case GFB_BearBossHelper.State.Approaching:
                HandleApproachingLogic(location);
                break;
        }
    }

    private void HandleActiveLogic(GFB_BearBossHelper.Point location)
    {
        // onReturn is reported before the approach timer starts. OnApproachReady checks the
        // location and state again when the timer finishes.
        if (location == GFB_BearBossHelper.Point.Distant)
        {
            TryReportReturn();
            TryApproachToAttack();
        }
    }

    private void HandleApproachingLogic(GFB_BearBossHelper.Point location)
    {
        if (location == GFB_BearBossHelper.Point.Close)
        {
            // This await duration is used in order to prevent dipper lifting immediately after
            // hit the vehicle.
            CoroutineUtility.Invoke(this, TryAttack, _hitAttackAwaitDuration);
        }
    }

    /// <summary>
    /// Sends the boss back to Distant in Normal mode. The speed triggers are reset after the mode
    /// change, so the SlowDown trigger it may have set does not play over the Hit reaction.
    /// </summary>
    private void HandleHit()
    {
        // State operations
        mode = GFB_BearBossHelper.Mode.Normal;
        _state = GFB_BearBossHelper.State.Active;
        destination = GFB_BearBossHelper.Point.Distant;

        // Visual operations
        _animator.SetTrigger(kHitTriggerHash);
        _animator.ResetTrigger(kSpeedUpTriggerHash);
        _animator.ResetTrigger(kSlowDownTriggerHash);
        _dipper.Lower();

        // Sound operations
        _damageAudio.Play();

        DelegateUtility.InvokeSafe(onHit);
    }

#endregion Update Logic

#region Additional Logic

    /// <summary>
    /// _hasReturned is cleared here, so each Return gives exactly one onReturn.
    /// </summary>
    private void TryReportReturn()
    {
        if (!_hasReturned)
        {
            return;
        }

        _hasReturned = false;
        DelegateUtility.InvokeSafe(onReturn);
    }

    /// <summary>
    /// Running the timer again restarts the wait; OnApproachReady fires when it completes.
    /// </summary>
    private void TryApproachToAttack()
    {
        _approachAwait.Run(_approachAwaitDuration);
    }

#endregion Additional Logic

#region Identity Logic

    /// <summary>
    /// Casts along the Identity layer, including trigger colliders, and returns the first hit that
    /// carries a LegacyIdentityTrigger. Physics2D orders hits by distance, so that is the nearest
    /// one; it returns null when there is none within 10 units.
    /// </summary>
    private LegacyIdentityTrigger SampleIdentityTrigger(bool isForward)
    {
        var position = (Vector2)_transform.position;
        var direction = isForward ? kVector2Right : kVector2Left;

        var count = Physics2D.Raycast(position, direction, _identityContactFilter, _hits, kIdentityRaycastDistance);
        for (var i = 0; i < count; i++)
        {
            var hit = _hits[i];
            var trigger = LegacyIdentityTriggerHelper.GetIdentityTrigger(hit.collider);

            if (trigger)
            {
                return trigger;
            }
        }

        return null;
    }

#endregion Identity Logic

#region Camera Logic

    private void InitCameraOffsets()
    {
        var bearPosition = _transform.position;

        // Measured once while the boss is still at its placed scene position.
        _appearOffset = bearPosition.x - _appearPoint.position.x;
    }

#endregion Camera Logic

#region Raycast Logic

    private void InitRaycast()
    {
        _surfaceContactFilter = new ContactFilter2D();
        _surfaceContactFilter.useTriggers = false;
        _surfaceContactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);

        // Trigger colliders are included because identity markers are read from their colliders.
        _identityContactFilter = new ContactFilter2D();
        _identityContactFilter.useTriggers = true;
        _identityContactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Identity.Mask);
    }

#endregion Raycast Logic

#region Attack Logic

    /// <summary>
    /// The state may have changed during the delay, for example through a hit. If the vehicle is
    /// already under the dipper the attack happens now; otherwise AwaitingAttack waits for
    /// OnAttackReady.
    /// </summary>
    private void TryAttack()
    {
        // Post approaching process could be interrupted after ray-trigger hit.
        if (GFB_BearBossHelper.State.Approaching != _state)
        {
            return;
        }

        if (_vehicleDipperTrigger.containsVehicle)
        {
            Attack();
            _state = GFB_BearBossHelper.State.Active;
        }
        else
        {
            _attackAwait.Run(_rangeAttackAwaitDuration);
            _state = GFB_BearBossHelper.State.AwaitingAttack;
        }
    }

    /// <summary>
    /// Anger only plays when Drop reports that the dipper actually dropped.
    /// </summary>
    private void Attack()
    {
        if (_dipper.Drop())
        {
            Anger();
        }
    }

    private void Anger()
    {
        _animator.SetTrigger(kAngerTriggerHash);
    }

#endregion Attack Logic

#region Events

    private void OnLocationReached(GFB_BearBossHelper.Point location)
    {
        HandleLocationChange(location);
    }

    /// <summary>
    /// If the dipper comes down while Approaching it is lifted again. In other states, a lowered
    /// dipper at Close ends the attack run and heads back to Distant.
    /// </summary>
    private void OnDipperDown()
    {
        switch (_state)
        {
            // Bugfix: dipper was not lifted after entering abreast state at higher speeds.
            case GFB_BearBossHelper.State.Approaching:
                _dipper.Lift();
                break;

            default:
                {
                    if (_machine.location == GFB_BearBossHelper.Point.Close)
                    {
                        _state = GFB_BearBossHelper.State.Active;
                        destination = GFB_BearBossHelper.Point.Distant;
                    }
                }
                break;
        }
    }

    private void OnDipperChanged(GFB_BearBossHelper.Dipper dipper)
    {
        switch (dipper)
        {
            case GFB_BearBossHelper.Dipper.Down:
                OnDipperDown();
                break;
        }
    }

    /// <summary>
    /// Attacks as soon as the vehicle enters the dipper trigger, but only during an approach that
    /// has already reached Close.
    /// </summary>
    private void OnVehicleUnderDipper()
    {
        if (GFB_BearBossHelper.State.Approaching == _state &&
            GFB_BearBossHelper.Point.Close == _machine.location)
        {
            Attack();
            _state = GFB_BearBossHelper.State.Active;
        }
    }

    /// <summary>
    /// Starts an approach only if the boss is still Active at Distant when the timer ends. It lifts
    /// the dipper and targets Close.
    /// </summary>
    private void OnApproachReady()
    {
        if (_machine.location == GFB_BearBossHelper.Point.Distant &&
            GFB_BearBossHelper.State.Active == _state)
        {
            _dipper.Lift();
            _state = GFB_BearBossHelper.State.Approaching;
            destination = GFB_BearBossHelper.Point.Close;
        }
    }

    /// <summary>
    /// An airborne vehicle postpones the drop until OnVehicleRidableSurface reports a surface.
    /// </summary>
    private void OnAttackReady()
    {
        if (GFB_BearBossHelper.State.AwaitingAttack == _state &&
            GFB_BearBossHelper.Point.Close == _machine.location)
        {
            if (_vehicle.condition.isInAir)
            {
                _state = GFB_BearBossHelper.State.AwaitingTouchdown;
            }
            else
            {
                Attack();
                _state = GFB_BearBossHelper.State.Active;
            }
        }
    }

    /// <summary>
    /// The bool argument is not read; any ridable-surface event while awaiting touchdown at Close
    /// triggers the attack.
    /// </summary>
    private void OnVehicleRidableSurface(bool state)
    {
        if (GFB_BearBossHelper.State.AwaitingTouchdown == _state &&
            GFB_BearBossHelper.Point.Close == _machine.location)
        {
            Attack();
            _state = GFB_BearBossHelper.State.Active;
        }
    }

    /// <summary>
    /// Hits while Retreating or Retreated are ignored.
    /// </summary>
    private void OnObstacleHit()
    {
        switch (_state)
        {
            case GFB_BearBossHelper.State.Active:
            case GFB_BearBossHelper.State.Approaching:
            case GFB_BearBossHelper.State.AwaitingAttack:
            case GFB_BearBossHelper.State.AwaitingTouchdown:
                HandleHit();
                break;
        }
    }

    private void OnVehicleStateChanged(VehicleState vehicleState)
    {
        switch (_state)
        {
            // Boss has already left the scene.
            case GFB_BearBossHelper.State.Retreating:
            case GFB_BearBossHelper.State.Retreated:
                return;
        }

        // Any of these vehicle failures makes the boss leave, and it can return after the next
        // BridgeEnd.
        switch (vehicleState)
        {
            case VehicleState.Crashed:
            case VehicleState.RolledBack:
            case VehicleState.Stuck:
            case VehicleState.Fallen:
                StartRetreat();
                break;
        }
    }

    /// <summary>
    /// Needs the references set in Init; OnDestroy removes the same handlers.
    /// </summary>
    private void Subscribe()
    {
        _machine.onLocationReached += OnLocationReached;
        _dipper.onStateChanged += OnDipperChanged;
        _vehicleDipperTrigger.onVehicleEnter += OnVehicleUnderDipper;

        _attackAwait.onDone += OnAttackReady;
        _approachAwait.onDone += OnApproachReady;

        _vehicle.onRidableSurface += OnVehicleRidableSurface;
        _vehicle.onStateChanged += OnVehicleStateChanged;
    }

    private void Unsubscribe()
    {
        _machine.onLocationReached -= OnLocationReached;
        _dipper.onStateChanged -= OnDipperChanged;
        _vehicleDipperTrigger.onVehicleEnter -= OnVehicleUnderDipper;

        _attackAwait.onDone -= OnAttackReady;
        _approachAwait.onDone -= OnApproachReady;

        _vehicle.onRidableSurface -= OnVehicleRidableSurface;
        _vehicle.onStateChanged -= OnVehicleStateChanged;
    }

#endregion Events

#region Animation Event Handlers

    /// <summary>
    /// Called from animation events on the boss's clips.
    /// </summary>
    private void AnimEvent_Roar()
    {
        _roarAudio.Play();
    }

    private void AnimEvent_FistHit()
    {
        _fistHitAudio.Play();
    }

#endregion Animation Event Handlers
}
