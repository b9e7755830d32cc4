/*
 * Ghost variant of the throw. The driver takes the vehicle's full velocity and then gets an extra
 * horizontal impulse of mass times vehicle x speed times the factor, which adds a factor share of
 * the vehicle's speed; a vehicle at x 10 with factor 0.5 adds 5. The ghost spin trigger follows.
 * Init(float) stores only the factor.
 */
using UnityEngine;

public class GhostDriverCrashThrowController : BaseDriverCrashThrowController
{
    // consts

    private readonly int kCrashTriggerHash = Animator.StringToHash("RideSpinGhost");

    // cache

    private float _driverCrashSpeedFactor;

    // methods

    public void Init(float driverCrashSpeedFactor)
    {
        _driverCrashSpeedFactor = driverCrashSpeedFactor;
    }

    // overrides

    protected override void ThrowDriverInternal()
    {
        var rigidBody = _owner.rigidBody;

        var velocity = _owner.vehicle.velocity;
        rigidBody.velocity = velocity;
        rigidBody.angularVelocity = 0f;

        velocity.x *= _driverCrashSpeedFactor;
        velocity.y = 0f;

        var force = rigidBody.mass * velocity;
        rigidBody.AddForce(force, ForceMode2D.Impulse);

        var animator = _owner.animator;
        animator.SetTrigger(kCrashTriggerHash);
    }
}
