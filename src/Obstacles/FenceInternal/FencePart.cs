/*
 * Shared base for pooled fence pieces whose child rigidbody stays frozen in its rest pose until
 * Crash throws it. OnInstantiate records the body's local position and rotation. Restore runs when
 * the piece is pushed back to its pool and puts the body back there, with all motion cleared and
 * constraints frozen. Init must supply the preset before Crash, since the throw ranges come from
 * it.
 */
using SC.Math;
using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public abstract class FencePart<T> : Poolable<T> where T : FencePart<T> 
{
    #region Body
    #region Fields
    [SerializeField] protected Rigidbody2D _body = null;

    protected GameObject _gameObject = null;
    protected Transform _transform = null;
    protected Transform _bodyTransform = null;
    protected FenceObstaclePreset _preset = null;
    protected Vector3 _initialBodyLocalPosition = Vector3.zero;
    protected Quaternion _initialBodyLocalRotation = Quaternion.identity;

    private static readonly Vector2 kVector2Up = Vector2.up;
    private static readonly Vector2 kVector2Zero = Vector2.zero;
    #endregion
    #endregion


    #region Methods
    public void Init(FenceObstaclePreset preset)
    {
        _preset = preset;
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
        _bodyTransform = _body.transform;
        _initialBodyLocalPosition = _bodyTransform.localPosition;
        _initialBodyLocalRotation = _bodyTransform.localRotation;
    }

    public override void OnPop()
    {
        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        _gameObject.SetActive(false);
        Restore();
    }

    public void Crash()
    {
        float mass = _body.mass;
        // The impulse points up, rotated by a random angle, and is scaled by mass, so the
        // resulting change in speed falls in the preset speed range whatever the body weighs.
        Vector2 force = kVector2Up.Rotate(_preset.partThrowAngleRange.Random()) * _preset.partThrowSpeedRange.Random() * mass;
        float torque = _preset.partThrowTorqueRange.Random() * mass;
        // Clearing the constraints releases the body that Restore froze.
        _body.constraints = RigidbodyConstraints2D.None;
		_body.AddForce(force, ForceMode2D.Impulse);
		_body.AddTorque(torque, ForceMode2D.Impulse);
    }
	
	protected virtual void Restore()
	{
        _bodyTransform.localPosition = _initialBodyLocalPosition;
        _bodyTransform.localRotation = _initialBodyLocalRotation;
        _body.constraints = RigidbodyConstraints2D.FreezeAll;
		_body.velocity = kVector2Zero;
		_body.angularVelocity = 0f;
	}
    #endregion
}

}
