/*
 * Template for launching a driver off its vehicle. ThrowDriver moves the driver under the vehicle
 * root while keeping its world pose, sets it upright, locks its rotation, and turns on physics and
 * the collider. A subclass then sets the launch velocity, and ThrowDriver returns the body's x
 * velocity. Init keeps the collider off until the throw.
 */
using UnityEngine;

public abstract class BaseDriverCrashThrowController : MonoBehaviour
{
    // cache

    protected BaseDriverController _owner;

    // methods

    public virtual void Init(BaseDriverController owner)
    {
        _owner = owner;

        SetColliderState(false);
    }

    public float ThrowDriver()
    {
        DetachDriver();

        var transform = _owner.transform;
        var rigidBody = _owner.rigidBody;

        transform.rotation = Quaternion.identity;
        rigidBody.freezeRotation = true;

        rigidBody.simulated = true;

        SetColliderState(true);

        ThrowDriverInternal();

        return rigidBody.velocity.x;
    }

    private void DetachDriver()
    {
        var vehicle = _owner.vehicle;
        var rootParent = vehicle.root;

        _owner.transform.SetParent(rootParent, true);
    }

    private void SetColliderState(bool state)
    {
        _owner.collider.enabled = state;
    }

    // virtuals

    protected abstract void ThrowDriverInternal();
}
