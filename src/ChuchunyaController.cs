/*
 * Drives a chasing creature along the ground behind the player's vehicle, as a small state machine
 * on top of a 2D physics body. Init must run after Awake to bind the camera, vehicle and events.
 * Start later calls Run, which puts the body on the ground at the camera's left edge, plays the
 * optional intro reveal and retreat, and then enters Normal. From then on, LateUpdate picks a
 * horizontal destination from the current state and eases the body's x velocity toward it, while a
 * coroutine raycasts each frame for jump and hill triggers. Vision trigger callbacks, vehicle
 * hits, vehicle state changes and scheduled timers switch states, and every switch goes through
 * the state setter, which retargets camera influence, the wild animation flag and onStateChanged.
 */
using System.Collections;

using DG.Tweening;

using DALRITRO;
using SC.Math;
using DALRITRO.Utilities;

using UnityEngine;
using UnityEngine.Rendering;

using WunderCameraExtra;
/// <summary>
/// Controls Chuchunya
/// </summary>
public class ChuchunyaController : MonoBehaviour
{
    #region Nested Types

    /// <summary>
    /// States
    /// </summary>
    [System.Serializable]
    public class StateStableEnum : StableEnum <State>
    {
        // Automatic cast

        public static implicit operator StateStableEnum(State value)
        {
            // Lets a plain State be assigned wherever a StateStableEnum is expected, by building a
            // new wrapper around the value.
            return new StateStableEnum { _value = value };
        }
    }

    /// <summary>
    /// States
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Initial state
        /// </summary>
        None,

        /// <summary>
        /// Normal behaviour
        /// </summary>
        Normal,

        /// <summary>
        /// Behaviour during attack
        /// </summary>
        Attack,
        
        /// <summary>
        /// Attack is possible and scream is played before the attack
        /// </summary>
        PreAttack,

        /// <summary>
        /// Calms down normally after hitting the vehicle 
        /// </summary>
        CalmDownAfterHit,

        /// <summary>
        /// Calms down after 'being sent away' only
        /// </summary>
        CalmDownNoHit,

        /// <summary>
        /// Reveal in camera view
        /// </summary>
        Reveal,

        /// <summary>
        /// Retreat after reveal
        /// </summary>
        Retreat,

        /// <summary>
        /// Reached once a Retreat has carried the body 0.05 or more past the camera's left edge;
        /// its speed range is fixed at zero, so the body stands still.
        /// </summary>
        Retreated,

        /// <summary>
        /// Forcely moving away when vehicle is crashed
        /// </summary>
        Hide,

        ANY,
    }

    /// <summary>
    /// Info required to configure attack
    /// </summary>
    [System.Serializable]
    private struct AttackData
    {
        /// <summary>
        /// Speed as a percentage of vehicle's boosted speed
        /// </summary>
        [SerializeField, Tooltip("Speed factor as a percentage of Vehicle's boosted speed")]
        public float speedFactor;

        /// <summary>
        /// Time to chase the vehicle after attack begins 
        /// </summary>
        [SerializeField, Tooltip("Attack duration")]
        public float duration;

        /// <summary>
        /// Chase values used when assistance is not required: the wild top speed is 98% of the
        /// vehicle's max speed, and the self calm-down fires 5 seconds after the chase starts.
        /// </summary>
        public static readonly AttackData DefaultNormal = new AttackData
        {
            speedFactor = 0.98f,
            duration    = 5f,
        };

        /// <summary>
        /// Used when AssistanceManager reports that assistance is required: a slower 95% top speed
        /// and a shorter 4.2 second chase.
        /// </summary>
        public static readonly AttackData DefaultAssisted = new AttackData
        {
            speedFactor = 0.95f,
            duration    = 4.2f,
        };
    }

    #endregion


    #region Constants

    /// <summary>
    /// Parameter hashes are computed once, so the animator is not looked up by string on every
    /// call.
    /// </summary>
    private static readonly int kIsWildBoolHash      = Animator.StringToHash("IsWild");
    private static readonly int kIsScreamingBoolHash = Animator.StringToHash("IsScreaming");
    private static readonly int kSpeedFloatHash      = Animator.StringToHash("Speed");

    private const int kTriggerSampleFrameStep = 3;

    /// <summary>
    /// Tween length for HideSmoothly after the last distance marker or a crash.
    /// </summary>
    private const float kHideDurationNormal = 3.5f;

    /// <summary>
    /// Used both as the hide tween length after a roll-back and as the width of the error band in
    /// UpdatePosition that scales the target speed and the smoothing time.
    /// </summary>
    private const float kHideDurationFast = 0.25f;

    /// <summary>
    /// Horizontal offset from the camera's left anchor: the body appears here, and Retreat and Hide
    /// head here.
    /// </summary>
    private const float kLeftOffset = -0.32f;

    /// <summary>
    /// When the body is further left than leftEdge plus this value, UpdatePosition ignores the
    /// speed range and runs back at _exceptionalSpeed.
    /// </summary>
    private const float kMaxLeftOffset = -0.5f;

    /// <summary>
    /// Returned by attackProbability when the index is outside the list, so no attack can start
    /// then.
    /// </summary>
    private const float kDefaultAttackProbability = 0f;

    // Start position to recognize appeared Chuchunya
    private static readonly Vector3 kStartPosition = new Vector3(-1024f, -1024f, 0f);

	// Speed in the only range
	private static readonly FloatRange kRetreatedSpeed = new FloatRange(0f, 0f);

    /// <summary>
    /// Sample rays start at this height and run kRaycastDistance (200) down, so only ground and
    /// triggers between y = 100 and y = -100 are found.
    /// </summary>
    private const float kRaycastUp = 100f;

    private const float kRaycastDistance = 200f;

    private const string kSurfaceTag = "Surface";

    private const string kHillTriggerTag = "Chuchunya_Hill";

    private const string kJumpTriggerTag = "Chuchunya_Jump";

    #endregion


    #region Event

    /// <summary>
    /// Raised with the old and new state on every assignment through the state setter, even when
    /// the value has not changed.
    /// </summary>
    public event System.Action <State, State> onStateChanged;

    #endregion


    #region Exposed To Inspector

    [Header("Components")]

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private SurfaceContactReporter _surfaceReporter;

    [SerializeField]
    private ChuchunyaVehicleTrigger _vehicleTrigger;

    [SerializeField]
    private ChuchunyaVisionTrigger _visionTrigger;

    [SerializeField]
    private ChuchunyaDamager _damager;

    [SerializeField]
    private Rigidbody2D _body;

    [SerializeField]
    private CircleCollider2D _collider;

    [SerializeField]
    private Transform _rotationRoot;

    [SerializeField]
    private Transform _positionRoot;

    /// <summary>
    /// Intro timing: the body stays in Reveal for _introRevealDelay seconds, then in Retreat for
    /// _introRetreatDelay seconds, before it counts as ready.
    /// </summary>
    [Header("Intro")]

    [SerializeField]
    private float _introRevealDelay = 8f;

    [SerializeField]
    private float _introRetreatDelay = 8f;

    [Header("View")]

    [SerializeField]
    private SortingGroup _sortingGroup;

    /// <summary>
    /// Sorting order while the intro reveal plays; _normalSortingOrder replaces it once
    /// RevealCoroutine ends.
    /// </summary>
    [SerializeField]
    private int _appearingSortingOrder;

    [SerializeField]
    private int _normalSortingOrder;

    [Header("Audio")]

    [SerializeField]
    private AudioSource _revealAudio;

    [SerializeField]
    private AudioSource _attackAudio;

    [SerializeField]
    private AudioSource _calmDownAudio;

    /// <summary>
    /// Seconds before Shutup clears the scream flag after an attack scream; AttackCoroutine waits
    /// this long before the chase begins.
    /// </summary>
    [SerializeField]
    private float _attackScreamDuration;

    [SerializeField]
    private float _calmDownScreamDuration;

    /// <summary>
    /// With the defaults, the body moves at most 0.5 backward when it is past the destination and
    /// at most 1 forward when it is behind it; the min also becomes the wild range's min.
    /// </summary>
    [Header("Behaviour")]

    [SerializeField]
    private FloatRange _normalSpeedRange = new FloatRange(-0.5f, 1f);

    /// <summary>
    /// Vertical speed change produced by a jump, since the impulse applied is mass times this
    /// value.
    /// </summary>
    [SerializeField]
    private float _jumpVertSpeed = 2.5f;

    /// <summary>
    /// Upper bound of the SmoothDamp time; the time actually used shrinks to zero as the
    /// destination error reaches 0.25.
    /// </summary>
    [SerializeField]
    private float _speedSmooth = 0.32f;

    [SerializeField, Tooltip("Speed used to keep Boss not too far from camera left edge")]
    private float _exceptionalSpeed = 4f;

    /// <summary>
    /// Added to the vehicle's x in the calm states, so by default the body trails half a unit
    /// behind the vehicle.
    /// </summary>
    [SerializeField]
    private float _vehicleUnderrun = -0.5f;

    [SerializeField]
    private AttackData _attackNormal = AttackData.DefaultNormal;

    [SerializeField]
    private AttackData _attackAssisted = AttackData.DefaultAssisted;

    /// <summary>
    /// Indexed by _currentAttackProbabilityIndex, which starts at 0 and moves up one step per
    /// distance marker, stopping at the last entry.
    /// </summary>
    [Header("Attacking")]

    [SerializeField, Tooltip("Next probability is chosen when Vehicle passes DistanceMarker")]
    private float[] _attackProbabilities;

    /// <summary>
    /// Animator speed is the x velocity times the current state's factor, floored at
    /// _minAnimationSpeed.
    /// </summary>
    [Header("Animation")]

    [SerializeField]
    private float _minAnimationSpeed = 1;

    [SerializeField]
    private float _normalSpeedFactor = 1;

    [SerializeField]
    private float _wildSpeedFactor = 1;

    /// <summary>
    /// Horizontal influence this body has on the camera follower in the calm states, and the tween
    /// time for each change of that influence.
    /// </summary>
    [Header("Camera")]

    [SerializeField]
    private float _cameraFollowerInfluence = 1f;

    [SerializeField]
    private float _cameraFollowerDuration = 0.5f;

    #endregion


    #region Variable Members

    // Managers

    private AssistanceManager _assistanceManager;

    // Components
    private Transform               _transform;
    private WunderCameraAnchors     _cameraAnchors;
    private WunderCameraFollower    _cameraFollower;
    private BaseVehicleController   _vehicle;
    private Transform               _vehicleTransform;

    // Variables
    private ContactFilter2D _surfaceContactFilter;
    private ContactFilter2D _triggerContactFilter;

    /// <summary>
    /// _wildSpeedRange is built in Init from the vehicle's speed; _hideSpeedRange starts as the
    /// normal range, and HideSmoothly tweens its min.
    /// </summary>
    private FloatRange _wildSpeedRange;
    private FloatRange _hideSpeedRange;

    private State _state;
    private Vector3  _oldPosition;
    private Vector3  _velocity;

    private float _maxLeftEdge;
    /// <summary>
    /// The last two targets; UpdatePosition derives the target's speed from their difference.
    /// </summary>
    private float _destination;
    private float _oldDestination;
    private float _vertSpeed;

    // SmoothDamp
    private float _speedDamp;
    /// <summary>
    /// Previous commanded speed, fed back into SmoothDamp together with _speedDamp so that velocity
    /// changes stay continuous.
    /// </summary>
    private float _oldSpeed;

    /// <summary>
    /// -1 means no probability is selected; InitAttackProbabilities leaves it at -1 when the list
    /// is empty.
    /// </summary>
    private int _currentAttackProbabilityIndex = -1;

    /// <summary>
    /// Counts overlapping ground contacts, so leaving one of several surfaces does not clear
    /// _canJump.
    /// </summary>
    private int _surfaceContactCounter;

    // Animation
    private bool _isIntro;
    /// <summary>
    /// Read by Wait; becomes true when RevealCoroutine finishes.
    /// </summary>
    private bool _isReady;
    /// <summary>
    /// Gates LateUpdate; Run sets it, and StopMovement clears it for good.
    /// </summary>
    private bool _isMoving;
    private bool _canJump;
    private bool _isScreaming;
    /// <summary>
    /// Set while a hill trigger has forced Retreat, so the state can return to Normal once the body
    /// clears the trigger.
    /// </summary>
    private bool _isAvoidingHill;

    private Wait          _wait;
    private Tween         _followerInfluenceTween;
    /// <summary>
    /// The pending self calm-down of the current chase; it is stopped before a new one is
    /// scheduled.
    /// </summary>
    private Coroutine     _scheduledCalmDown;

    /// <summary>
    /// Entry registered with the camera follower in Init; its influence is tweened on state
    /// changes.
    /// </summary>
    private TransformFollowerTarget     _followerTarget;

    #endregion


    #region Public Accessors

    public Wait wait { get { return _wait; } }

    /// <summary>
    /// Any index outside the list, including -1 for an empty list, yields
    /// kDefaultAttackProbability, which is zero.
    /// </summary>
    public float attackProbability
    {
        get
        {
            return _currentAttackProbabilityIndex >= 0 && _currentAttackProbabilityIndex < _attackProbabilities.Length ? 
                _attackProbabilities[_currentAttackProbabilityIndex] : kDefaultAttackProbability;
        }
    }

    /// <summary>
    /// Limits the speed UpdatePosition may command. Retreated pins both bounds to zero.
    /// </summary>
    private FloatRange speedRange
    {
        get
        {
            switch (_state)
            {
                case State.Attack:
                    return _wildSpeedRange;

                case State.Hide:
                    return _hideSpeedRange;

                case State.Retreated:
                    return kRetreatedSpeed;

                default:
                    return _normalSpeedRange;
            }
        }
    }

    /// <summary>
    /// Every state change must go through here. It tweens the follower's x influence to zero for
    /// Attack, Retreat and Hide, back to _cameraFollowerInfluence for Normal and both calm-downs,
    /// and leaves it alone for the other states. It then sets IsWild only for Attack and raises
    /// onStateChanged.
    /// </summary>
    private State state
    {
        set
        {
            State oldValue = _state;

            _state = value;
            switch (_state)
            {
                case State.Attack:
                case State.Retreat:
                case State.Hide:
                    TweenFollowerInfluence(0f, _cameraFollowerDuration);
                    break;
                case State.Normal:
                case State.CalmDownAfterHit:
                case State.CalmDownNoHit:
                    TweenFollowerInfluence(_cameraFollowerInfluence, _cameraFollowerDuration);
                    break;
            }

            bool isWild = State.Attack == _state;
            _animator.SetBool(kIsWildBoolHash, isWild);

            DelegateUtility.InvokeSafe(onStateChanged, oldValue, _state);
        }
    }

    #endregion


    #region Monobehaviour

    /// <summary>
    /// Creates the Wait handle up front, so other code can yield on it before Awake or Init run.
    /// </summary>
    ChuchunyaController()
    {
        _wait = new Wait(this);
    }

    /// <summary>
    /// Needs only serialized references. It freezes the body and turns off the vehicle trigger and
    /// the damager until a chase enables them.
    /// </summary>
    void Awake()
    {
        InitBody();
        InitState();
        InitAttackProbabilities();
    }

    /// <summary>
    /// Unsubscribe copes with Init never having run.
    /// </summary>
    void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Run is passed to CoroutineUtility.Invoke with 5 seconds; until Run sets _isMoving,
    /// LateUpdate does nothing. Init must be called before Run starts.
    /// </summary>
    void Start()
    {
        CoroutineUtility.Invoke(this, Run, 5f, false);
    }

    /// <summary>
    /// Movement runs here, after Update. The jump and hill checks run in the UpdateBehaviour
    /// coroutine instead.
    /// </summary>
    void LateUpdate()
    {
        if (_isMoving)
        {
            UpdateMovement();
        }
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Must run before Run. It caches the camera, the vehicle and the assistance manager, parks the
    /// body at kStartPosition far off-screen and registers it with the camera follower. Only then
    /// does it build the wild range and the raycast filters, which read the manager and vehicle set
    /// above.
    /// </summary>
    public void Init(BaseVehicleController vehicle, bool isIntro)
    {
        _isIntro = isIntro;

        _assistanceManager = AssistanceManager.I;

        WunderCamera camera = UnitySemiSingleton <BaseRaceManager>.I.camera;
        _transform        = transform;
        _cameraAnchors    = camera.anchors;
        _cameraFollower   = camera.follower;
        _vehicle          = vehicle;
        _vehicleTransform = _vehicle.transform;
        _hideSpeedRange   = _normalSpeedRange;

        _transform.position = kStartPosition;
        
        _followerTarget = _cameraFollower.AddTarget(_transform, Vector2.zero);

        InitWildSpeedRange();
        InitRaycast();
        Subscribe();
    }

    #endregion


	#region Initializing

	/// <summary>
	/// Shifts the visual root down by the collider radius and freezes the body, so physics cannot
	/// move it before Appear releases it.
	/// </summary>
	private void InitBody()
	{
		float offset = - _collider.radius;

		_positionRoot.localPosition = new Vector3(0f, offset, 0f);
		
		_body.constraints = RigidbodyConstraints2D.FreezeAll;
	}

	
	/// <summary>
	/// Routes vision trigger events to OnDistanceMarker and OnAttackTrigger, and vehicle contacts
	/// to OnVehicleHit.
	/// </summary>
	private void InitState()
	{
		_visionTrigger.Init(OnDistanceMarker, OnAttackTrigger);
		_vehicleTrigger.Init(OnVehicleHit);

		_vehicleTrigger.state = false;
		_damager.state        = false;
	}

	
	private void InitAttackProbabilities()
	{
		if (_attackProbabilities.Length > 0)
		{
			_currentAttackProbabilityIndex = 0;
		}
	}

	#endregion


	#region Animation

	private void Run()
	{
		_isMoving = true;

		StartCoroutine(UpdateBehaviour());
	}

	
	/// <summary>
	/// Appear must come before the reveal, so the body is on the ground before any state moves it.
	/// After the reveal the loop never ends and checks triggers every frame.
	/// </summary>
	private IEnumerator UpdateBehaviour()
	{
		Appear();
		yield return StartCoroutine(RevealCoroutine());

		_sortingGroup.sortingOrder = _normalSortingOrder;

		state = State.Normal;

		while (true)
		{
			UpdateJumpReaction();
			UpdateHillReaction();

			yield return null;
		}
	}


	/// <summary>
	/// Without the intro, the body is ready at once. With the intro, it plays the reveal audio,
	/// heads for the camera centre in Reveal, then back past the left edge in Retreat, and is
	/// marked ready only after both delays, which is 16 seconds with the defaults.
	/// </summary>
	private IEnumerator RevealCoroutine()
	{
		if (!_isIntro)
		{
			_isReady      = true;
			yield break;
		}

		_sortingGroup.sortingOrder = _appearingSortingOrder;

		_revealAudio.Play();

		state = State.Reveal;
		yield return new WaitForSeconds(_introRevealDelay);

		state = State.Retreat;
		yield return new WaitForSeconds(_introRetreatDelay);

		// Readiness

		_isReady = true;
	}

	
	/// <summary>
	/// Places the body 0.32 left of the camera's left anchor, with its centre the radius plus 0.01
	/// above the ground hit, so the collider starts just clear of the surface; if no Surface is
	/// hit, the point stays at the origin. Velocities are zeroed before the constraints are
	/// released, so no stale motion carries over.
	/// </summary>
	private void Appear()
	{
		float radius = _collider.radius;

		float right   = _cameraAnchors[WunderCamera.Anchor.Left].x + kLeftOffset;

		Vector2 groundPoint;
		SampleSurface(right, out groundPoint);

		groundPoint.y += radius + 0.01f;

		_transform.position = groundPoint;
		_body.angularVelocity = 0;
		_body.velocity        = Vector2.zero;

		_body.constraints = RigidbodyConstraints2D.None;
	}

	
	/// <summary>
	/// The order matters. The state comes first, so Retreated takes effect this frame. The
	/// destination comes before the position, because UpdatePosition reads both the new and the
	/// previous target. Animation comes last, so it uses the fresh velocity.
	/// </summary>
	private void UpdateMovement()
	{
		UpdateState();

		UpdateDestination();
		UpdatePosition();

		UpdateAnimationSpeed();
	}

	
	/// <summary>
	/// Retreat ends once the body's x is 0.05 or more left of the camera's left edge.
	/// </summary>
	private void UpdateState()
	{
		float leftEdge = _cameraAnchors[WunderCamera.Anchor.Left].x;
		float moment = _transform.position.x;

		if (State.Retreat == _state && moment <= leftEdge - 0.05f)
		{
			state = State.Retreated;
		}
	}

	
	/// <summary>
	/// States without a case, such as None and Retreated, keep the previous target. Example: a
	/// vehicle at x = 10 gives 9.5 in the calm states with the default underrun, and 10 in Attack.
	/// </summary>
	private void UpdateDestination()
	{
		float leftEdge = _cameraAnchors[WunderCamera.Anchor.Left].x;

		_oldDestination = _destination;
		
		switch (_state)
		{
			case State.Normal:
			case State.PreAttack:
			case State.CalmDownAfterHit:
			case State.CalmDownNoHit:
				_destination = _vehicleTransform.position.x + _vehicleUnderrun;
				break;

			case State.Attack:
				_destination = _vehicleTransform.position.x;
				break;

			case State.Reveal:
				_destination = _cameraAnchors[WunderCamera.Anchor.Center].x;
				break;

			case State.Retreat:
			case State.Hide:
				_destination = leftEdge + kLeftOffset;
				break;
		}

		// Recomputed every frame from the camera, so the catch-up threshold moves with the view.
		_maxLeftEdge = leftEdge + kMaxLeftOffset;
	}

	
	private void UpdatePosition()
	{
        float deltaTime = Time.deltaTime;
        // Skips frames with no elapsed time; the division below needs a positive delta.
        if (deltaTime <= 0f)
        {
            return;
        }

		float moment      = _transform.position.x;
		// destSpeed is the target's speed, and destination extrapolates one frame ahead, which
		// equals 2 × _destination − _oldDestination. Example: targets 9.4 then 9.5 at dt 0.02 give
		// destSpeed 5 and destination 9.6.
		float destSpeed   = (_destination - _oldDestination) / deltaTime;
		float destination = _destination + destSpeed * deltaTime;

		float error = destination - moment;
		float speed = 0f;
		// The speed band applies only while the body is no more than 0.5 left of the camera edge.
		if (moment >= _maxLeftEdge) // if Boss is "normal"
		{
			if (moment <= destination) // if Boss is "before" destination
			{
				// Behind the target, the speed goes from destSpeed at zero error up to
				// speedRange.max once the error reaches 0.25.
				speed = MathExt.LerpClamp(error, 0, kHideDurationFast, destSpeed, speedRange.max);
			}
			else // if Boss is "past" destination
			{
				// Ahead of the target, the speed goes from destSpeed at zero error down to
				// speedRange.min at an error of -0.25.
				speed = MathExt.LerpClamp(error, - 0.25f, 0, speedRange.min, destSpeed);
			}
		}
		else // if Boss needs to run back
		{
			speed = _exceptionalSpeed;
		}

		// Forcely hides, if exceeding the anchor
		if (State.Hide == _state && error >= 0f)
		{
            // In Hide the target lies left of the camera edge, so a non-negative error means the
            // body has reached or passed it, and movement stops for good.
            StopMovement();
		}

		_velocity = _body.velocity;

        // The smoothing time falls as the error grows. Example: an error of 0.125 gives (1 − 0.5)
        // × 0.32 = 0.16, and any error of 0.25 or more gives zero.
        float duration    = (1f - Mathf.Clamp01(Mathf.Abs(error / kHideDurationFast))) * _speedSmooth;
		_velocity.x = _oldSpeed = MathExt.SmoothDamp(_oldSpeed, speed, ref _speedDamp, duration);

        _body.velocity = _velocity;

		// Keeps the visual upright whatever the body's rotation.
		_rotationRoot.rotation = Quaternion.identity;
	}


	/// <summary>
	/// Only a grounded body jumps. Vertical velocity is zeroed first, so the impulse of mass ×
	/// _jumpVertSpeed always gives the same upward speed, 2.5 by default. _canJump then stays false
	/// until the next surface contact.
	/// </summary>
	private void UpdateJumpReaction()
	{
		if (_canJump)
		{
			float moment = _transform.position.x;

			if (SampleTrigger(moment, kJumpTriggerTag))
			{
				float impulseVert = _body.mass * _jumpVertSpeed;

				Vector2 velocity = _body.velocity;
				velocity.y   = 0f;
				_body.velocity = velocity;

				_body.AddForce(new Vector2(0, impulseVert), ForceMode2D.Impulse);
				_canJump = false;
			}
		}
	}

	
	/// <summary>
	/// A hill trigger under the body forces Retreat, which also ends any chase by turning off the
	/// vehicle trigger and the damager; once the body is no longer over a hill trigger, the state
	/// returns to Normal. Hide is left alone, and Retreat is not re-entered while already
	/// retreating.
	/// </summary>
	private void UpdateHillReaction()
	{
		if (State.Hide == _state) { return; }

		if (State.Retreat != _state)
		{
			float moment = _transform.position.x;
			if (SampleTrigger(moment, kHillTriggerTag))
			{
				_isAvoidingHill = true;

				state = State.Retreat;

				_vehicleTrigger.state = false;
				_damager.state        = false;
			}
		}

		if (_isAvoidingHill)
		{
			float moment = _transform.position.x;
			if (!SampleTrigger(moment, kHillTriggerTag))
			{
				_isAvoidingHill = false;

				state = State.Normal;
			}
		}
	}


	/// <summary>
	/// An airborne body gets factor 0, so its animation speed is the floor. Example: an x velocity
	/// of 3 with factor 1 gives 3, while a velocity of -0.5 gives the default floor of 1.
	/// </summary>
	private void UpdateAnimationSpeed()
	{
		float animSpeed = _canJump ? 1 : 0f;

		switch (_state)
		{
			case State.Attack:
				animSpeed *= _wildSpeedFactor;
				break;

			default:
				animSpeed *= _normalSpeedFactor;
				break;
		}

		float speed = _body.velocity.x * animSpeed;

		speed = Mathf.Max(speed, _minAnimationSpeed);
		
		_animator.SetFloat(kSpeedFloatHash, speed);
	}

	
	/// <summary>
	/// Ends the LateUpdate movement, freezes the body and stops the animator.
	/// </summary>
	private void StopMovement()
	{
		_isMoving = false;

        _body.constraints = RigidbodyConstraints2D.FreezeAll;

        _animator.enabled = false;
	}

	#endregion


	#region Attacking

	/// <summary>
	/// The state changes before the scream, so Scream picks the calm-down sound rather than the
	/// attack sound.
	/// </summary>
	private void OnVehicleHit()
	{
		CalmDown(true);

		Scream();
	}

	
	/// <summary>
	/// Ignored during Attack or Hide. The PreAttack state makes Scream choose the attack sound, and
	/// AttackCoroutine starts the chase after the scream.
	/// </summary>
	private void Attack()
	{
		if (State.Attack == _state || State.Hide == _state) { return; }

		state = State.PreAttack;

        Scream();

        StartCoroutine(AttackCoroutine());
	}

    private IEnumerator AttackCoroutine()
    {
        // Waits for whichever scream is active, including one started earlier that made Scream
        // return early.
        while (_isScreaming)
        {
            yield return null;
        }

        // A hide that began during the scream cancels the chase.
        if (State.Hide == _state) { yield break; }

        state = State.Attack;

        _vehicleTrigger.state = true;
        _damager.state = true;

        // Calm down by self

        float duration = _assistanceManager.isAssistanceRequired ? _attackAssisted.duration : _attackNormal.duration;
        
        // With the defaults, the self calm-down comes after 5 s, or after 4.2 s when assistance is
        // required. Any earlier pending calm-down is stopped first.
        CoroutineUtility.StopCoroutineSafe(this, ref _scheduledCalmDown);

        _scheduledCalmDown = CoroutineUtility.Invoke(this, ScheduledCalmDown, duration);
    }

	
	/// <summary>
	/// Acts only if the chase is still running, since a hit or a hill may already have ended it.
	/// </summary>
	private void ScheduledCalmDown()
	{
		if (State.Attack == _state)
		{
			CalmDown(false);
		}
	}

	
	/// <summary>
	/// Turns off hitting and damage in either calm-down.
	/// </summary>
	private void CalmDown(bool isHit)
	{
		state = isHit ? State.CalmDownAfterHit : State.CalmDownNoHit;

		_vehicleTrigger.state = false;
		_damager.state        = false;
	}

	
	/// <summary>
	/// Only one scream plays at a time. Attack and PreAttack use the attack sound and duration, and
	/// every other state uses the calm-down pair. Shutup is scheduled before the flag is set, and a
	/// missing AudioSource only skips the sound.
	/// </summary>
	private void Scream()
	{
		if (_isScreaming) { return; }

		float duration = 0f;
		AudioSource audio = null;
		
		switch (_state)
		{
			// on attack
			case State.Attack:
			case State.PreAttack:
				duration = _attackScreamDuration;
				audio = _attackAudio;
				break;

			// on calm down
			default:
				duration = _calmDownScreamDuration;
				audio = _calmDownAudio;
				break;
		}

		CoroutineUtility.Invoke(this, Shutup, duration);

		_animator.SetBool(kIsScreamingBoolHash, true);
		_isScreaming = true;

		if (null != audio)
		{
			audio.Play();
		}
	}

	
	private void Shutup()
	{
		_animator.SetBool(kIsScreamingBoolHash, false);
		_isScreaming = false;
	}

	#endregion


	#region Camera

	/// <summary>
	/// Kills the running tween first, so two tweens never drive the influence at once; a
	/// non-positive duration sets the value directly. Only x is driven, and y is always zero.
	/// </summary>
	private void TweenFollowerInfluence(float xInfluence, float duration)
	{
		TweenUtility.KillSafe(_followerInfluenceTween);
		
		Vector2 influence = new Vector2(xInfluence, 0f);
		
		if (duration > 0f)
		{
			_followerInfluenceTween = DOTween.To(() => _followerTarget.influence, x => _followerTarget.influence = x, influence, duration);
		}
		else
		{
			_followerTarget.influence = influence;
		}
	}

	#endregion

	
	/// <summary>
	/// Hide switches speedRange to _hideSpeedRange and aims 0.32 left of the camera edge. The
	/// range's min is tweened to -0.05 over the given time: 3.5 s after a crash or the last marker,
	/// 0.25 s after a roll-back.
	/// </summary>
	private void HideSmoothly(float duration)
	{
		// set retreat behaviour
		state = State.Hide;

        // tween boss to the camera left edge
        DOTween.To(() => _hideSpeedRange.min, x => _hideSpeedRange.min = x, -0.05f, duration);
	}

	
	/// <summary>
	/// Advances the probability index by one per marker and holds it at the last entry; with an
	/// empty list it stays -1. The marker whose index is total - 1 starts a hide.
	/// </summary>
	private void OnDistanceMarker(BaseDistanceMarker marker)
	{
		// jump to the next position in the list

		if (_currentAttackProbabilityIndex < _attackProbabilities.Length - 1)
		{
			_currentAttackProbabilityIndex++;
		}

		// hide if marker is last

		if (marker.index == marker.total - 1)
		{
			HideSmoothly(kHideDurationNormal);
		}
	}

	
	/// <summary>
	/// Any positive probability starts an attack.
	/// </summary>
	private void OnAttackTrigger(ChuchunyaAttackTrigger trigger)
	{
		if (attackProbability > 0)
		{
			Attack();
		}
	}

	#region Wild Range

	/// <summary>
	/// The wild min equals the normal min, while the max follows vehicle.maxSpeed. Example: with
	/// maxSpeed 10, the max is 9.8 normally and 9.5 with assistance.
	/// </summary>
	private void InitWildSpeedRange()
	{
		float speedFactor = _assistanceManager.isAssistanceRequired ? _attackAssisted.speedFactor : _attackNormal.speedFactor;

		_wildSpeedRange = new FloatRange(_normalSpeedRange.min, _vehicle.maxSpeed * speedFactor);
	}

	#endregion


	#region Raycasting

	// Pre-allocated to avoid garbage
	private static RaycastHit2D[] _hits = new RaycastHit2D[32];

	/// <summary>
	/// Ground rays see only non-trigger colliders on the Ground layer; trigger rays see trigger
	/// colliders on the RaycastOnly layer.
	/// </summary>
	private void InitRaycast()
	{
		_surfaceContactFilter = new ContactFilter2D();
		_surfaceContactFilter.useTriggers = false;
		_surfaceContactFilter.SetLayerMask(SmartTagsAndLayers.Layers.Ground.Mask);

		_triggerContactFilter = new ContactFilter2D();
		_triggerContactFilter.useTriggers = true;
		_triggerContactFilter.SetLayerMask(SmartTagsAndLayers.Layers.RaycastOnly.Mask);
	}

	
	/// <summary>
	/// Returns the first hit tagged Surface in the shared 32-entry buffer, so hits beyond 32 are
	/// never examined; with no match, the point is the origin.
	/// </summary>
	private void SampleSurface(float moment, out Vector2 point)
	{
		int count = Physics2D.Raycast(new Vector2(moment, kRaycastUp), Vector2.down, _surfaceContactFilter, _hits, kRaycastDistance);

		for (int i = 0; i < count; ++i)
		{
			RaycastHit2D hit = _hits[i];

			if (hit.collider.CompareTag(kSurfaceTag))
			{
				point = hit.point;
				return;
			}
		}

		point = default;
	}

	
	/// <summary>
	/// True if any trigger hit in the vertical column at x carries the given tag.
	/// </summary>
	private bool SampleTrigger(float moment, string tag)
	{
		int count = Physics2D.Raycast(new Vector2(moment, kRaycastUp), Vector2.down, _triggerContactFilter, _hits, kRaycastDistance);

		for (int i = 0; i < count; ++i)
		{
			RaycastHit2D hit = _hits[i];

			if (hit.collider.CompareTag(tag))
			{
				return true;
			}
		}

		return false;
	}

	#endregion


	#region Grounded

	/// <summary>
	/// Any contact allows a jump.
	/// </summary>
	private void OnSurfaceEnter(BaseSurface surface)
	{
		++_surfaceContactCounter;
		_canJump = true;
	}

	
	/// <summary>
	/// _canJump is cleared only when the last contact ends.
	/// </summary>
	private void OnSurfaceExit(BaseSurface surface)
	{
		--_surfaceContactCounter;

		if (0 == _surfaceContactCounter)
		{
			_canJump = false;
		}
	}

	#endregion


	#region Race interaction

	/// <summary>
	/// A crash hides over 3.5 s and a roll-back over 0.25 s; other vehicle states are ignored.
	/// </summary>
	private void OnVehicleStateChanged(VehicleState vehicleState)
	{
		switch (vehicleState)
		{
			case VehicleState.Crashed:
				HideSmoothly(kHideDurationNormal);
				break;

			case VehicleState.RolledBack:
				HideSmoothly(kHideDurationFast);
				break;
		}
	}

	#endregion


	#region Subscribe/Unsubscribe

	private void Subscribe()
	{
		_surfaceReporter.onEnter += OnSurfaceEnter;
		_surfaceReporter.onExit  += OnSurfaceExit;
		_vehicle.onStateChanged  += OnVehicleStateChanged;
	}

	
	/// <summary>
	/// The null checks cover destruction before Init, when _vehicle was never set.
	/// </summary>
	private void Unsubscribe()
	{
		if (null != _surfaceReporter)
		{
			_surfaceReporter.onEnter -= OnSurfaceEnter;
			_surfaceReporter.onExit  -= OnSurfaceExit;
		}

		if (null != _vehicle)
		{
			_vehicle.onStateChanged -= OnVehicleStateChanged;
		}
	}

	#endregion


	#region Nested Classes

	/// <summary>
	/// Allows to wait for ready state
	/// </summary>
	public class Wait : CustomYieldInstruction
	{
		#region Variable Members

		private ChuchunyaController _owner;

		#endregion


		#region Constructors

		public Wait(ChuchunyaController owner)
		{
			_owner = owner;
		}

		#endregion


		#region CustomYieldInstruction Overrides

		/// <summary>
		/// Keeps a coroutine suspended until the owner's reveal phase has finished.
		/// </summary>
		public override bool keepWaiting { get { return !_owner._isReady; } }

		#endregion
	}

	#endregion
}
