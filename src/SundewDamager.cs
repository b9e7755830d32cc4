/*
 * Pooled sundew hazard. Its own colliders report vehicle-body contact to the callback given in
 * Init, and its vehicle trigger makes it close. Pop re-enables the object and damager. Push resets
 * the animator to Idle and disables both. Spawn places it and restarts the idle animation with a
 * random value.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
public class SundewDamager : Poolable<SundewDamager>, IVehicleDamager 
{
    /// <summary>
    /// Animator parameter and state hashes are computed once and shared by all instances.
    /// </summary>
    private static readonly int kShutTriggerHash   = Animator.StringToHash("Shut");
    private static readonly int kIsShutBoolHash    = Animator.StringToHash("IsShut");
    private static readonly int kDefaultStateHash  = Animator.StringToHash("Idle");
    [SerializeField] private Animator             _animator;
    [SerializeField] private Collider2D           _damager;
    [SerializeField] private SundewVehicleTrigger _vehicleTrigger;
    private Action                      _onVehicleHit;
    private Transform                   _transform;
    private GameObject                  _gameObject;

    Transform IVehicleDamager.transform { get { return transform; } }
    public DamagerType  damagerType  { get { return DamagerType.Sundew; } }
    public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }
    
    public override void OnInstantiate() 
    { 
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform  = transform;
    }
    public override void OnPop()
    {
        _gameObject.SetActive(true);
        _damager.enabled = true;
    }
    public override void OnPush()
    {
        // Clears both the Shut trigger and the IsShut flag before returning to Idle, so a reused
        // sundew starts open.
        _animator.ResetTrigger(kShutTriggerHash);
        _animator.SetBool(kIsShutBoolHash, false);
        AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash, float.NegativeInfinity);
        _gameObject.SetActive(false);
        _damager.enabled = false;
    }
    public void DisableDamager()
    {
        _damager.enabled = false;
    }

    public void Init(Action onVehicleHit)
    {
        _onVehicleHit = onVehicleHit;
        _vehicleTrigger.Init(OnVehicleTrigger);
    }
    public void Spawn(Vector2 position)
    {
        _transform.position = position;
        AnimatorUtility.PlayDefaults(_animator, kDefaultStateHash, RandomUtility.fromZeroToOne);
    }
    /// <summary>
    /// SampleOnce adjusts the position through ref, and the result is written back to the
    /// transform.
    /// </summary>
    public void AdjustSpawnPosition(BasePathGenerator generator)
    {
        Vector2 position = _transform.position;
        generator.SampleOnce(ref position);
        _transform.position = position;
    }

    /// <summary>
    /// Contact with a Goat-tagged collider (safe) shuts the sundew for good by disabling its
    /// damager and setting IsShut. Contact with the vehicle body (unsafe) only fires the Shut
    /// trigger and leaves the damager active.
    /// </summary>
    private void OnVehicleTrigger(bool isSafe)
    {
        if (isSafe)
        {
            _damager.enabled = false;
            _animator.SetBool(kIsShutBoolHash, true);
        }
        else
        {
            _animator.SetTrigger(kShutTriggerHash);
        }
    }

    /// <summary>
    /// Body contact is only reported; the owner decides whether the pass fails.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            _onVehicleHit.InvokeSafe();
        }
    }
}
