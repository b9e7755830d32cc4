/*
 * Standard throw. The driver leaves with at least the configured minimum horizontal speed, its
 * vertical speed replaced by the configured vertical speed, and the flyout clip's playback speed
 * scaled to the predicted airtime.
 */
using UnityEngine;

public class UsualDriverCrashThrowController : BaseDriverCrashThrowController
{
    // consts

    private const float kFlyoutAnimationDuration = 1f;

    private static readonly int kCrashTriggerHash = Animator.StringToHash("RideFlyout");
    private static readonly int kFlyoutSpeedFloatHash = Animator.StringToHash("RideFlyoutSpeed");

    /// <summary>
    /// (0,1) already has length 1, so the flyout force points straight up with a size equal to
    /// verticalSpeed.
    /// </summary>
    private static readonly Vector2 kFlyoutDir = new Vector2(0, 1f).normalized;

    // overrides

    protected override void ThrowDriverInternal()
    {
        var flyoutConfig = _owner.flyoutConfig;
        var rigidBody = _owner.rigidBody;

        // Includes the body's gravity scale so the airtime estimate uses the gravity the body will
        // actually feel.
        var gravity = Physics2D.gravity * rigidBody.gravityScale;
        var flyoutForce = flyoutConfig.verticalSpeed * kFlyoutDir;

        var velocity = _owner.vehicle.velocity;
        // A vehicle at 3 with a minimum of 6 throws the driver at 6; a faster vehicle keeps its
        // own speed.
        velocity.x = Mathf.Max(velocity.x, flyoutConfig.minHorizontalSpeed);
        velocity.y = 0f;

        velocity += flyoutForce;

        rigidBody.velocity = velocity;
        rigidBody.angularVelocity = 0f;
        rigidBody.freezeRotation = true;

        // Airtime up and down is 2*vy/|g|; with vy 10 and g -9.81 that is about 2.04 s, over which
        // the 1 s flyout clip is stretched.
        var flyoutDuration = kFlyoutAnimationDuration / Mathf.Abs(2 * velocity.y / gravity.y);

        var animator = _owner.animator;
        animator.SetTrigger(kCrashTriggerHash);
        animator.SetFloat(kFlyoutSpeedFloatHash, flyoutDuration);
    }
}
