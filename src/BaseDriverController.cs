/*
 * Drives a rider seated on a vehicle. Init must run before most members, because it sets the
 * transform, seat and vehicle fields that they use. Init parents the rider to the seat
 * placeholder, sets up the pose controller, the crash controllers and the snowface, and subscribes
 * to the vehicle's snowface event. Crash detaches the rider from the seat and hands control to the
 * crash controller. StartBrake and EndBrake freeze and then restore both rider and seat physics.
 */
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseDriverController : MonoBehaviour
{
    [SerializeField] protected GameObject _crashControllerObject = null;
    [SerializeField] protected Animator _animator = null;
    [SerializeField] protected Speaker _speaker = null;
    [SerializeField] protected SnowfaceController _snowface = null;
    [SerializeField] protected Rigidbody2D _rigidBody = null;
    [SerializeField] protected Collider2D _collider = null;
    [SerializeField] protected DriverFlyoutConfig _flyoutConfig = null;
    [SerializeField] protected GameObject[] _physicalParts = null;
    [SerializeField] protected AudioSource _slideAudio = null;

    protected static readonly Vector2 kVector2Zero = Vector2.zero;
    protected static readonly Vector3 kVector3Zero = Vector3.zero;
    protected static readonly Quaternion kQuaternionIdentity = Quaternion.identity;

    protected static readonly int kRideTriggerHash = Animator.StringToHash("Ride");
    protected static readonly int kRideSpeedFloatHash = Animator.StringToHash("RideSpeed");

    protected Transform _transform;
    protected Seat _seat;
    protected BaseVehicleController _vehicle;
    protected BaseDriverCrashController _crashController;

    public abstract PlayerName playerName { get; }
    protected abstract BaseDriverPoseController basePoseController { get; }

    public Animator animator => _animator;
    public Speaker speaker => _speaker;
    public Seat seat => _seat;
    public Rigidbody2D rigidBody => _rigidBody;
    public Collider2D collider => _collider;
    public DriverFlyoutConfig flyoutConfig => _flyoutConfig;
    public BaseVehicleController vehicle => _vehicle;
    public BaseDriverCrashController crashController => _crashController;
    /// <summary>
    /// Reads through the crash controller, so this is only valid after Init has created it.
    /// </summary>
    public DriverState state => _crashController.state;
    public AudioSource slideAudio => _slideAudio;

    protected virtual void Awake()
    {
        // Starts the Ride animation on Awake, before Init has run.
        StartDefaultAnimation();
    }

    protected virtual void OnDestroy()
    {
        UnsubscribeSnowfaceExcite();
    }

    public virtual void Init(BaseVehicleController vehicle, Seat seat)
    {
        gameObject.AssureAwake();
        _transform = transform;
        _seat = seat;
        _vehicle = vehicle;

        // worldPositionStays is false, so the rider keeps its local position and rotation relative
        // to the placeholder.
        transform.SetParent(seat.placeholder, false);

        // The pose controller is set up first because InitSnowface passes it to the snowface.
        basePoseController.Init(this);
        InitCrashController();
        InitSnowface();
        SubscribeSnowfaceExcite();
    }
    
    public abstract void UpdateAnimationSpeed(float speed);

    public virtual void Crash()
    {
        // Disabling the seat joint releases the rider from the vehicle before the physical parts
        // are turned off and the crash starts.
        _seat.joint.enabled = false;
        SetPhysicalPartsState(false);
        _crashController.Crash();
        _snowface.Clean();
    }

    public void StartBrake()
    {
        // Stop inner part
        _rigidBody.simulated = false;
        // Velocities are cleared along with disabling simulation, so no motion is left over when
        // EndBrake resumes it.
        _rigidBody.velocity = kVector2Zero;
        _rigidBody.angularVelocity = 0f;
        // Snaps the rider back to the placeholder origin so it sits exactly on the seat while
        // braking.
        _transform.localPosition = kVector3Zero;
        _transform.localRotation = kQuaternionIdentity;

        // Stop outer part
        var seatBody = _seat.rigidbody;
        seatBody.simulated = false;
        seatBody.velocity = kVector2Zero;
        seatBody.angularVelocity = 0f;

        // Sever the bond
        _seat.joint.enabled = false;
    }

    public void EndBrake()
    {
        // The joint is re-enabled before simulation resumes, so both bodies start out connected.
        _seat.joint.enabled = true;
        _seat.rigidbody.simulated = true;
        _rigidBody.simulated = true;
    }

    protected void StartDefaultAnimation()
    {
        _animator.SetTrigger(kRideTriggerHash);
    }

    protected abstract BaseDriverCrashController InstantiateDriverCrashController(GameObject target);

    private void SetPhysicalPartsState(bool state)
    {
        for (int i = 0, count = _physicalParts.Length; i < count; i++)
        {
            var part = _physicalParts[i];
            part.SetActive(state);
        }
    }

    private void InitCrashController()
    {
        // The vehicle creates a throw controller on the shared crash object. The subclass then
        // creates the driver crash controller on that same object, and it receives the throw
        // controller in Init.
        var crashController = _vehicle.InstantiateDriverCrashThrowController(_crashControllerObject);
        crashController.Init(this);
        _crashController = InstantiateDriverCrashController(_crashControllerObject);
        _crashController.Init(this, crashController);
    }

    private void InitSnowface()
    {
        _snowface.Init(basePoseController);
    }

    private void OnSnowfaceExcite(ISnowfaceExciter exciter)
    {
        if (!VehicleDamagerHelper.isProtected)
        {
            // The splat is skipped whenever VehicleDamagerHelper.isProtected is true.
            _snowface.Splat(exciter.snowfaceType);
        }
    }

    private void SubscribeSnowfaceExcite()
    {
        _vehicle.onSnowfaceExcite += OnSnowfaceExcite;
    }

    private void UnsubscribeSnowfaceExcite()
    {
        // OnDestroy can run on an object that never got Init, in which case _vehicle is still
        // null.
        if (_vehicle != null)
        {
            _vehicle.onSnowfaceExcite -= OnSnowfaceExcite;
        }
    }
}
