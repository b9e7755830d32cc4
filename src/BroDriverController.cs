/*
 * Runs the Bro driver's appear and disappear cycle on top of the shared driver base, choosing
 * behaviour from the crash controller's state. Disappear dispatches on that state and then marks
 * it Unavailable. In the ride case the body runs along the ground at a smoothed vehicle speed
 * until an animation event ends the routine, which then restores Drive. Appear acts only from
 * Drive and puts the driver back in the seat placeholder. isReady is cleared on disappear and set
 * again by appear or by animation events. The _snowface component is switched on only on the
 * seated appear paths.
 */
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

public class BroDriverController : BaseDriverController, ICoopDependent
{
    // dependencies

    [Header("Bro spec.")]

    [SerializeField] private BaseAudioClipPlayer _stepsPlayer;

    [SerializeField] private BroPoseController _poseController;
    [SerializeField] private BroWalkAwayController _walkAwayController;

    // cache

    [SerializeField] private Transform _gumPoint;

    // parameters

    [Header("Abduction")]

    [SerializeField] private float _abductionMinHeight = 0.1f;
    /// <summary>
    /// These are bases for frame-rate independent damping: each frame closes 1 - smooth^deltaTime
    /// of the gap, so a speed smooth of 0.02 closes 98% of the gap per second and a height smooth
    /// of 0.05 closes 95%.
    /// </summary>
    [SerializeField] private float _abductionHeightSmooth = 0.05f;
    [SerializeField] private float _abductionSpeedSmooth = 0.02f;

    // consts

    private static readonly int kRideAbductionTriggerHash = Animator.StringToHash("RideAbduct");

    private static readonly int kWalkAbductionTriggerHash = Animator.StringToHash("WalkAbduct");

    // states

    private GameObject _gameObject;

    /// <summary>
    /// Handle to the running ride abduction. It is kept so that reseating, or a second drive
    /// disappear, can stop that routine first.
    /// </summary>
    private Coroutine _abductionCoroutine;

    private bool _isRideAbductionEnded;

    // properties

    public bool isReady { get; protected set; }

    public override PlayerName playerName => PlayerName.Bro;

    public Transform gumPoint => _gumPoint;

    public BroPoseController poseController => _poseController;
    public BroWalkAwayController walkAwayController => _walkAwayController;

    protected override BaseDriverPoseController basePoseController => _poseController;

    // monos

    protected override void Awake()
    {
        base.Awake();

        // _snowface starts off; AppearDrive or AppearImmediately turns it back on.
        _snowface.enabled = false;
    }

    // methods

    public override void Init(BaseVehicleController vehicle, Seat seat)
    {
        base.Init(vehicle, seat);

        _gameObject = gameObject;

        _walkAwayController.Init();
    }

    public override void UpdateAnimationSpeed(float speed)
    {
        if (_gameObject.activeInHierarchy)
            _animator.SetFloat(kRideSpeedFloatHash, speed);
    }

    public void Appear()
    {
        // Only Drive has an appear path; in any other state Appear leaves the driver untouched.
        var state = _crashController.state;

        switch (state)
        {
            case DriverState.Drive:
                AppearDrive();
                break;
        }
    }

    public void Disappear()
    {
        var state = _crashController.state;

        switch (state)
        {
            case DriverState.Drive:
                DisappearDrive();
                break;

            case DriverState.Flyout:
                DisappearFlyout();
                break;

            case DriverState.Grounded:
                DisappearGrounded();
                break;

            case DriverState.Walk:
                DisappearWalk();
                break;
        }

        // Runs after the per-state method, so those methods still see the earlier state. The ride
        // routine later returns the state to Drive, and the end of a running crash slide
        // overwrites it with Grounded, which FlyAbductionRoutine waits for.
        _crashController.state = DriverState.Unavailable;
    }

    public void AppearImmediately()
    {
        _crashController.state = DriverState.Drive;
        _snowface.enabled = true;

        _gameObject.SetActive(true);
    }

    public void DisappearImmediately()
    {
        // Resetting to Drive while hidden means the next Appear takes the seated path.
        _crashController.state = DriverState.Drive;
        _gameObject.SetActive(false);
    }

    // overrides

    protected override BaseDriverCrashController InstantiateDriverCrashController(GameObject target)
        => target.AddComponent<BroDriverCrashController>();

    // privates

    private void AppearDrive()
    {
        _gameObject.SetActive(true);

        var parent = _seat.placeholder;

        // Stops a ride abduction still in progress so it cannot move the driver after reseating or
        // restore the state later.
        CoroutineUtility.StopCoroutineSafe(this, ref _abductionCoroutine);

        StartDefaultAnimation();

        // With false the local values are kept, and the zeroed local pose that follows snaps the
        // driver onto the placeholder.
        _transform.SetParent(parent, false);
        _transform.localPosition = Vector3.zero;
        _transform.localRotation = Quaternion.identity;

        // DisappearDrive turned the seat joint off; turning it on ties the driver back to the
        // seat.
        _seat.joint.enabled = true;

        _rigidBody.simulated = false;
        _rigidBody.velocity = Vector2.zero;
        _rigidBody.angularVelocity = 0f;

        _snowface.enabled = true;
        isReady = true;
    }

    private void DisappearDrive()
    {
        isReady = false;

        var rootParent = _vehicle.root;

        _seat.joint.enabled = false;

        _rigidBody.simulated = false;
        _rigidBody.velocity = Vector2.zero;
        _rigidBody.angularVelocity = 0f;

        // With true the world position is kept, so the driver detaches exactly where it sat.
        _transform.SetParent(rootParent, true);
        _transform.rotation = Quaternion.identity;

        _snowface.Clean();
        _snowface.enabled = false;

        // Any earlier routine is stopped before a new one starts, which is given the vehicle to
        // keep pace with.
        CoroutineUtility.StopCoroutineSafe(this, ref _abductionCoroutine);
        _abductionCoroutine = StartCoroutine(RideAbductionRoutine(_vehicle));
    }

    private void DisappearFlyout()
    {
        isReady = false;
        // The routine waits for the crash slide to reach Grounded and then plays the walk
        // abduction.
        StartCoroutine(FlyAbductionRoutine());
    }

    private void DisappearGrounded()
    {
        DisappearWalkInternal();

        if (_crashController.state == DriverState.Unavailable)
            _crashController.state = DriverState.Grounded;
    }

    private void DisappearWalk()
    {
        DisappearWalkInternal();

        if (_crashController.state == DriverState.Unavailable)
            _crashController.state = DriverState.Walk;
    }

    private void DisappearWalkInternal()
    {
        isReady = false;

        _rigidBody.simulated = false;
        _rigidBody.velocity = Vector2.zero;
        _rigidBody.angularVelocity = 0f;

        _transform.rotation = Quaternion.identity;

        _animator.SetTrigger(kWalkAbductionTriggerHash);
    }

    private IEnumerator RideAbductionRoutine(BaseVehicleController vehicle)
    {
        // Working position. x moves forward by the smoothed speed each frame; y is sampled from
        // the surface and then replaced by the tracked height y.
        var point = (Vector2)_transform.position;
        // Starting from the vehicle's current speed avoids a jump on the first frame.
        var speed = vehicle.velocity.x;

        _animator.SetTrigger(kRideAbductionTriggerHash);
        _isRideAbductionEnded = false;

        // Runs until AnimEvent_RideAbductEnd sets the flag; if that animation event never fires,
        // the loop never ends.
        while (!_isRideAbductionEnded)
        {
            var deltaTime = Time.deltaTime;

            // Abduct by horizental.

            var y = point.y;
            var vehivleSpeed = vehicle.velocity.x;
            // Example: with smooth 0.02 and a 1/60 s frame, the factor is 1 - 0.02^(1/60), about
            // 0.063, so the speed moves about 6% of the way toward the vehicle's speed each frame.
            var speedDampFactor = 1f - Mathf.Pow(_abductionSpeedSmooth, deltaTime);
            speed = Mathf.Lerp(speed, vehivleSpeed, speedDampFactor);

            point.x += speed * deltaTime;

            // Abduct by vertical.

            if (SurfaceHelper.Sample(ref point, true))
            {
                // Surface state

                point.y += _abductionMinHeight;

                // Height only ever rises, toward the surface plus the minimum height; when the
                // ground falls away or no sample is found, y keeps its value.
                if (point.y > y)
                {
                    var ny = point.y;
                    var vdampFactor = 1f - Mathf.Pow(_abductionHeightSmooth, deltaTime);
                    y = Mathf.Lerp(y, ny, vdampFactor);
                }
            }

            // Abduct state

            point.y = y;

            _transform.ReplaceXY(point);

            yield return null;
        }

        // Restores Drive only if no other code has moved the state on during the routine.
        if (_crashController.state == DriverState.Unavailable)
            _crashController.state = DriverState.Drive;
    }

    private IEnumerator FlyAbductionRoutine()
    {
        // Polls once per frame until the crash slide ends and sets Grounded.
        while (_crashController.state != DriverState.Grounded)
            yield return null;

        DisappearWalk();
    }

    // anim events

    private void AnimEvent_AppearEnd()
    {
        isReady = true;
    }

    private void AnimEvent_AbductEnd()
    {
        isReady = true;
    }

    private void AnimEvent_RideAbductEnd()
    {
        isReady = true;
        // Releases the loop in RideAbductionRoutine.
        _isRideAbductionEnded = true;
    }

    private void AnimEvent_Step()
    {
        _stepsPlayer.Play();
    }
}
