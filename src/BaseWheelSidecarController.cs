/*
 * Handles the physics of mounting and dismounting a wheel sidecar. Mounting pins it to its mount
 * through the joint with its collider off. Dismounting turns the collider back on and frees the
 * joint, and each step reports through the state callback.
 */
using UnityEngine;

public abstract class BaseWheelSidecarController : BaseSidecarController
{
    protected override void AnimEvent_MountStart()
    {
        // Simulation stays off while the velocities are zeroed and the transform is snapped to the
        // mount origin, and is turned back on afterwards.
        _rigidBody.simulated = false;
        _seatRigidBody.simulated = false;
        _collider.enabled = false;

        _rigidBody.velocity = Vector2.zero;
        _rigidBody.angularVelocity = 0f;

        _seatRigidBody.velocity = Vector2.zero;
        _seatRigidBody.angularVelocity = 0f;

        // Reset local transform
        _transform.localPosition = Vector3.zero;
        _transform.localRotation = Quaternion.identity;

        _joint.enabled = true;
        _rigidBody.simulated = true;
        _seatRigidBody.simulated = true;

        _onStateChange(true);
    }

    protected override void AnimEvent_DismountEnd()
    {
        Dismount();
    }

    protected override void AnimEvent_Ready()
    {
        isReady = true;
    }

    protected void Dismount()
    {
        _collider.enabled = true;
        _joint.enabled = false;
        _onStateChange(false);
    }
}
