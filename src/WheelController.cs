/*
 * Breaks a wheel off its vehicle and lets it fly off. Init caches the object, sets the root the
 * detached wheel will be reparented to, and sizes a collider buffer from all child colliders.
 * Detach must come after Init. It makes the body dynamic, reparents and activates it, and fills
 * the buffer with the attached colliders. It then disables the joints, adds an impulse and swaps
 * the physics material. After fallThroughDelay it turns the colliders into triggers so the wheel
 * drops through the ground.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class WheelController : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rigidBody = default;

    [SerializeField] private Joint2D[] _joints = default;


    private GameObject _gameObject;

    private Transform _transform;

    private Transform _detachedRoot;

    /// <summary>
    /// Reused as the output buffer for GetAttachedColliders, so it is allocated once in Init rather
    /// than on each Detach.
    /// </summary>
    private Collider2D[] _colliders;

    /// <summary>
    /// Only the first _collidersCount slots hold colliders from the last Prepare; the loops never
    /// read past it.
    /// </summary>
    private int _collidersCount;


    public void Init(Transform vehicleParent)
    {
        _gameObject = gameObject;
        _transform = transform;
        _detachedRoot = vehicleParent;
        InitColliders();
    }


    public void Detach(Vector2 velocity, float fallThroughDelay, PhysicsMaterial2D material)
    {
        Prepare();
        BreakJoints();
        ApplyImpulse(velocity);
        ReplaceMaterial(material);

        // Runs as a coroutine on this wheel, so it is cancelled if the wheel object is disabled or
        // destroyed before the delay ends.
        StartCoroutine(CoroutineUtility.DelayedAction(() => SetTrigger(true), fallThroughDelay));
    }


    private void Prepare()
    {
        _rigidBody.simulated = true;
        _rigidBody.bodyType = RigidbodyType2D.Dynamic;
        _transform.SetParent(_detachedRoot);
        // The object is activated before the coroutine starts, because StartCoroutine needs an
        // active object.
        _gameObject.SetActive(true);

        _rigidBody.GetAttachedColliders(_colliders);
        _collidersCount = _rigidBody.attachedColliderCount;
    }

    private void BreakJoints()
    {
        for (int i = 0, length = _joints.Length; i < length; i++)
        {
            _joints[i].enabled = false;
        }
    }

    private void ApplyImpulse(Vector2 velocity)
    {
        // Multiplying by mass makes the impulse add exactly the given velocity. For example, mass
        // 2 and velocity (3, 1) give an impulse of (6, 2) and a velocity change of (3, 1).
        var force = _rigidBody.mass * velocity;
        _rigidBody.AddForce(force, ForceMode2D.Impulse);
    }

    private void SetTrigger(bool isTrigger)
    {
        for (int i = 0, count = _collidersCount; i < count; i++)
        {
            _colliders[i].isTrigger = isTrigger;
        }
    }

    private void ReplaceMaterial(PhysicsMaterial2D material)
    {
        for (int i = 0, count = _collidersCount; i < count; i++)
        {
            _colliders[i].sharedMaterial = material;
        }
    }

    private void InitColliders()
    {
        Collider2D[] components = GetComponentsInChildren<Collider2D>(true);
        // Sized from all child colliders, including inactive ones, so the buffer can hold every
        // collider attached to the body later.
        _colliders = new Collider2D[components.Length];
    }
}
