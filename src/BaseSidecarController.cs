/*
 * Attaches a sidecar to its vehicle and detaches it again through animator triggers, and reports
 * each change to the owner through the callback passed to Init. Init must run before any appear or
 * disappear call, because it caches the GameObject and the callback that those calls use. isReady
 * is false while an attach or detach animation runs, and subclasses set it back to true. Appear
 * skips the animation and only marks the sidecar ready unless the vehicle is still in its Initial
 * state.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseSidecarController : MonoBehaviour, ICoopDependent
{
    protected static readonly int kAttachTriggerHash = Animator.StringToHash("Attach");
    protected static readonly int kDetachTriggerHash = Animator.StringToHash("Detach");
    protected static readonly int kCrashTriggerHash = Animator.StringToHash("Crash");

    [SerializeField]
    protected Animator _animator;
    [SerializeField]
    protected Rigidbody2D _rigidBody;
    [SerializeField]
    protected Collider2D _collider;
    [SerializeField]
    protected Joint2D _joint;
    [SerializeField]
    protected Transform _mount;
    [SerializeField]
    protected Rigidbody2D _seatRigidBody;
    [SerializeField]
    protected BaseVehicleController _vehicle;

    protected Action<bool> _onStateChange;
    protected Transform _transform;

    private GameObject _gameObject;
    private float _totalMass;

    public Transform mount => _mount;
    public float totalMass => _totalMass;
    public bool isReady { get; protected set; }

    protected BaseSidecarController()
    {
        isReady = true;
    }

    public virtual void Init(Action<bool> onStateChange)
    {
        _transform = transform;
        _gameObject = gameObject;
        _onStateChange = onStateChange;
    }

    public void PostDriverInit()
    {
        // totalMass stays 0 until this caches the result of Physics2DUtility.CalculateTotalMass.
        _totalMass = Physics2DUtility.CalculateTotalMass(this, false, true, false);
    }

    public void Appear()
    {
        if (VehicleState.Initial != _vehicle.state)
        {
            isReady = true;
        }
        else
        {
            isReady = false;
            _gameObject.SetActive(true);
            _animator.SetTrigger(kAttachTriggerHash);
        }
    }

    public void Disappear()
    {
        isReady = false;
        _animator.SetTrigger(kDetachTriggerHash);
    }

    /// <summary>
    /// The Immediately variants skip the animator and report the new state through the callback at
    /// once.
    /// </summary>
    public void AppearImmediately()
    {
        _gameObject.SetActive(true);
        _onStateChange(true);
    }

    public void DisappearImmediately()
    {
        _gameObject.SetActive(false);
        _onStateChange(false);
    }

    public abstract void Crash();

    /// <summary>
    /// Hooks that subclasses implement for mount start, dismount end and readiness.
    /// </summary>
    protected abstract void AnimEvent_MountStart();
    protected abstract void AnimEvent_DismountEnd();
    protected abstract void AnimEvent_Ready();
}
