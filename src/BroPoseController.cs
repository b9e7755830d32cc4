/*
 * Tracks Bro's current pose as reported by animator state behaviours and turns pose requests into
 * animator triggers. _pose changes only through OnPoseChanged, which InitStateBehaviours registers
 * on every BroPoseAnimatorBehaviour of the animator. Every public request does nothing while the
 * component is inactive or disabled.
 */
using UnityEngine;
using Reactions;

public class BroPoseController : BaseDriverPoseController
{
    // consts

    private const float kFastRidePoseSpeed = 5f;

    private static readonly int kRidePoseTurnFrontTriggerHash = Animator.StringToHash("RidePoseTurnFront");
    private static readonly int kRidePoseTurnBackTriggerHash = Animator.StringToHash("RidePoseTurnBack");
    private static readonly int kRidePoseCancelTriggerHash = Animator.StringToHash("RidePoseCancel");
    private static readonly int kRideSnowfaceTriggerHash = Animator.StringToHash("RideSnowface");

    private static readonly int kRidePoseSpeedFloatHash = Animator.StringToHash("RidePoseSpeed");

    // states

    private BroPose _pose = BroPose.Other;

    // properties

    public override bool isSnowfaceAllowed => _pose != BroPose.Other;

    // methods

    public override void ReceiveSnowface()
    {
        if (!isActiveAndEnabled)
            return;

        var pose = _pose;

        // From Left or Right the pose is first cancelled at the fast speed and then the snowface
        // trigger fires; from any other pose the snowface trigger fires directly.
        switch (pose)
        {
            case BroPose.Left:
            case BroPose.Right:
                _animator.SetFloat(kRidePoseSpeedFloatHash, kFastRidePoseSpeed);
                _animator.SetTrigger(kRidePoseCancelTriggerHash);
                break;
        }

        _animator.SetTrigger(kRideSnowfaceTriggerHash);
    }

    public override void CancelPose(bool isFast = false)
    {
        if (!isActiveAndEnabled)
            return;

        var pose = _pose;

        switch (pose)
        {
            case BroPose.Left:
            case BroPose.Right:
                _animator.SetTrigger(kRidePoseCancelTriggerHash);

                // Speeds up only when asked. Otherwise RidePoseSpeed keeps its last value, which
                // may still be the fast value set by ReceiveSnowface.
                if (isFast)
                    _animator.SetFloat(kRidePoseSpeedFloatHash, kFastRidePoseSpeed);
                break;
        }
    }

    public void TurnFront(bool force = false)
    {
        if (!isActiveAndEnabled)
            return;

        // force skips the pose check and triggers the turn from any pose.
        if (force)
        {
            _animator.SetTrigger(kRidePoseTurnFrontTriggerHash);
            return;
        }

        var pose = _pose;

        // Without force a turn starts only from Other, so a Left or Right pose must be cancelled
        // first.
        switch (pose)
        {
            case BroPose.Other:
                _animator.SetTrigger(kRidePoseTurnFrontTriggerHash);
                break;
        }
    }

    public void TurnBack(bool force = false)
    {
        if (!isActiveAndEnabled)
            return;

        if (force)
        {
            _animator.SetTrigger(kRidePoseTurnBackTriggerHash);
            return;
        }

        var pose = _pose;

        // Same rule as in TurnFront.
        switch (pose)
        {
            case BroPose.Other:
                _animator.SetTrigger(kRidePoseTurnBackTriggerHash);
                break;
        }
    }

    // overrides

    protected override void InitStateBehaviours()
    {
        // Runs on Init and again on each OnEnable, registering OnPoseChanged with every pose
        // behaviour found on the animator.
        var behaviours = _animator.GetBehaviours<BroPoseAnimatorBehaviour>();
        foreach (var behaviour in behaviours)
            behaviour.Init(OnPoseChanged);
    }

    // callbacks

    private void OnPoseChanged(BroPose pose)
    {
        _pose = pose;
    }
}
