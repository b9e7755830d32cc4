/*
 * Chu's driver. It adds Chu's pose, drive animation and walk components to the shared driver base,
 * and exposes one-shot animator triggers for standing up, looking and a frightened stand. Init
 * runs the base setup first, then initialises the walk manager and locks it straight away. The
 * override at the end supplies a ChuDriverCrashController, added to the target object, as its
 * crash controller.
 */
using DALRITRO.Utilities;
using UnityEngine;
using Race;

public class ChuDriverController : BaseDriverController
{
    // consts

    private static readonly int kLookTriggerHash = Animator.StringToHash("Look");
    private static readonly int kAffraidTriggerHash = Animator.StringToHash("Affraid");
    private static readonly int kStandupTriggerHash = Animator.StringToHash("RideStandup");

    // dependencies

    [SerializeField] private ChuDriveAnimationController _animationController;

    [SerializeField] private ChuPoseController _poseController;
    [SerializeField] private ChuWalkManager _walk;

    // cache

    [SerializeField] private Transform _chameleonPivot;

    // properties

    public ChuDriveAnimationController animationController => _animationController;

    public override PlayerName playerName => PlayerName.Chu;

    public ChuPoseController poseController => _poseController;
    public ChuWalkManager walk => _walk;

    public Transform chameleonPivot => _chameleonPivot;

    protected override BaseDriverPoseController basePoseController => _poseController;

    // methods

    public override void Init(BaseVehicleController vehicle, Seat seat)
    {
        base.Init(vehicle, seat);

        _walk.Init();
        // The walk manager is locked as soon as it is initialised.
        _walk.Lock();
    }

    public override void UpdateAnimationSpeed(float speed)
    {
        // Unlike Bro's version, this always sets the speed, with no check that the object is
        // active.
        _animator.SetFloat(kRideSpeedFloatHash, speed);
    }

    public void Standup()
    {
        _animator.SetTrigger(kStandupTriggerHash);
    }

    public void LookStand()
    {
        _animator.SetTrigger(kLookTriggerHash);
    }

    public void AffraidStand()
    {
        _animator.SetTrigger(kAffraidTriggerHash);
    }

    // overrides

    protected override BaseDriverCrashController InstantiateDriverCrashController(GameObject target)
        => target.AddComponent<ChuDriverCrashController>();
}
