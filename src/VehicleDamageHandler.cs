/*
 * Tracks a vehicle's damage level and reacts to hits from damagers. Single damagers add one level,
 * play the hit animation and shake the camera. Permanent damagers instead switch the vehicle state
 * through the callback given by the owner. Damage levels 0 to 2 map to ride and headlight animator
 * states. Repair steps the level down by one and plays the repair trigger, and events report hits,
 * damage and repairs.
 */
using System;
using DALRITRO.Utilities;
using WunderCameraExtra;
using UnityEngine;

public class VehicleDamageHandler
{
    /// <summary>
    /// Ride and headlight states are kept in pairs per damage level; OverrideDamage plays both at
    /// once.
    /// </summary>
    protected static readonly int kRideD0StateHash = Animator.StringToHash("RideD0");
    protected static readonly int kRideD1StateHash = Animator.StringToHash("RideD1");
    protected static readonly int kRideD2StateHash = Animator.StringToHash("RideD2");
    protected static readonly int kHeadlightsD0StateHash = Animator.StringToHash("D0");
    protected static readonly int kHeadlightsD1StateHash = Animator.StringToHash("D1");
    protected static readonly int kHeadlightsD2StateHash = Animator.StringToHash("D2");
    protected static readonly int kHitTriggerHash = Animator.StringToHash("Hit");
    protected static readonly int kRepairTriggerHash = Animator.StringToHash("Repair");
    
    private const int kMaxDamage = 2;

    private WunderCamera _camera;
    private WunderCameraShaker _shaker;
    private WunderCameraShakerPreset _shakerPreset;

    private BaseVehicleController _vehicle;
    private Animator _vehicleAnimator;
    /// <summary>
    /// Supplied by the owning vehicle; this is the only way this class changes the vehicle's state.
    /// </summary>
    private Action<VehicleState> _setState;

    private IVehicleDamager _lastHitDamager;
    private int _damage;


    public event Action<IVehicleDamager> onUsualHit;

    public event Action<IVehicleDamager> onUsualDamage;

    public event Action onRepair;


    public int maxDamage => kMaxDamage;

    public BaseVehicleController vehicle => _vehicle;

    public IVehicleDamager lastHitDamager => _lastHitDamager;

    public int damage => _damage;


    public VehicleDamageHandler(BaseVehicleController vehicle, Animator vehicleAnimator, Action<VehicleState> setState)
    {
        _vehicle = vehicle;
        _vehicleAnimator = vehicleAnimator;
        _setState = setState;

        // Reads the race manager's camera at construction, so one must already exist when the
        // handler is created.
        _camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
        _shaker = _camera.shaker;
        _shakerPreset = ConfigManager.I.profile.gameplay.race.other.damageCameraShakerPreset;
    }


    /// <summary>
    /// Sets the level directly and snaps the animator to the matching states without the hit
    /// trigger. Values outside 0 to 2 fall to the default branch, which restores the previous
    /// level, so a call with 5 leaves both damage and animation unchanged.
    /// </summary>
    public virtual void OverrideDamage(int damage)
    {
        int prevDamage = _damage;
        _damage = damage;
        switch (_damage)
        {
            case 0:
                _vehicleAnimator.Play(kRideD0StateHash);
                _vehicleAnimator.Play(kHeadlightsD0StateHash);
                break;
            case 1:
                _vehicleAnimator.Play(kRideD1StateHash);
                _vehicleAnimator.Play(kHeadlightsD1StateHash);
                break;
            case 2:
                _vehicleAnimator.Play(kRideD2StateHash);
                _vehicleAnimator.Play(kHeadlightsD2StateHash);
                break;
            default:
                _damage = prevDamage;
                break;
        }
    }

    public void HandleDamager(IVehicleDamager damager)
    {
        // Recorded before the group check, so lastHitDamager updates even for groups that have no
        // branch here.
        _lastHitDamager = damager;

        DamagerGroup group = damager.damagerGroup;
        switch (group) 
        {
            case DamagerGroup.Single:
                HandleSingleDamager(damager);
                break;
            case DamagerGroup.Permanent:
                HandlePermanentDamager(damager);
                break;
        }
    }

    public void Repair()
    {
        if (_damage > 0)
        {
            _vehicleAnimator.SetTrigger(kRepairTriggerHash);
            // The event fires before the decrement, so listeners that read damage still see the
            // old level.
            onRepair.InvokeSafe();

            _damage--;
        }
    }


    private void HandleSingleDamager(IVehicleDamager damager)
    {
        TryTakeOneDamage(damager);
        // onUsualHit fires on every single hit, even when protection stops the damage;
        // onUsualDamage fires only when damage is taken.
        onUsualHit.InvokeSafe(damager);
    }

    /// <summary>
    /// Damager types without a case leave the state unchanged.
    /// </summary>
    private void HandlePermanentDamager(IVehicleDamager damager)
    {
        DamagerType type = damager.damagerType;
        switch (type)
        {
            case DamagerType.Lake:
            case DamagerType.Lava:
            {
                _setState(VehicleState.AlmostStuck);
                break;
            }
            case DamagerType.BridgeCliff:
            {
                _setState(VehicleState.AlmostStuck);
                break;
            }
            case DamagerType.BridgeAbyss:
            case DamagerType.FinalLandslide:
            {
                _setState(VehicleState.Fallen);
                break;
            }
            case DamagerType.BlackSlime:
            case DamagerType.QuickSand:
            case DamagerType.Lianas:
            {
                _setState(VehicleState.Stuck);
                break;
            }
        }
    }


    private void TryTakeOneDamage(IVehicleDamager damager)
    {
        // Protection is read from a static helper, so it applies to every handler at once.
        bool isProtected = VehicleDamagerHelper.isProtected;
        if (!isProtected)
        {
            // The level is raised here without a check against kMaxDamage.
            _damage++;
            onUsualDamage.InvokeSafe(damager);

            _vehicleAnimator.SetTrigger(kHitTriggerHash);
            _shaker.Shake(_shakerPreset);
        }
    }
}
