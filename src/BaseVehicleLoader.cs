/*
 * Builds the player's vehicle at the loader's position and wires it into the race scene. Load runs
 * a fixed sequence. It picks the prefab for the current car and instantiates it as a child of this
 * object. It initialises the vehicle and restores saved damage, then adds drivers. It registers
 * the vehicle with the camera follower and finally hands the sidecar and the bro driver to the
 * co-op handler. Subclasses can change which car is loaded by overriding carName.
 */
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using WunderCameraExtra;
using UnityEngine;

public abstract class BaseVehicleLoader : MonoBehaviour
{
    [SerializeField] protected VehicleContainer _vehicleContainer = null;

    [SerializeField] protected VehicleEffectsContainer _effects = null;

    [SerializeField] protected WunderCameraFollower _follower = null;

    [SerializeField] protected DriverLoader _driverLoader = null;

    [SerializeField] protected RaceCoopHandler _coopHandler = null;


    /// <summary>
    /// Set by InstantiateVehicle; it stays null until Load runs, and every later step of Load reads
    /// it.
    /// </summary>
    protected BaseVehicleController _vehicle = null;


    /// <summary>
    /// Defaults to the car chosen in CarManager; overriding this is the only way a subclass changes
    /// the loaded prefab.
    /// </summary>
    protected virtual CarName carName => CarManager.I.carName;


    public BaseVehicleController Load()
    {
        // Order matters: each later step reads _vehicle, and InitCoopHandler needs the drivers
        // added first.
        InstantiateVehicle();
        InitVehicle();

        _driverLoader.AddDrivers(_vehicle);
        // Runs only after AddDrivers, so the vehicle sees its drivers during this step.
        _vehicle.PostDriverInit();

        _follower.AddTarget(_vehicle.transform, ConfigManager.I.profile.gameplay.race.other.vehicleFollowerOffset);

        InitCoopHandler();

        return _vehicle;
    }


    private void InstantiateVehicle()
    {
        BaseVehicleController prefab = _vehicleContainer[carName];
        _vehicle = Instantiate(prefab, transform);
    }

    private void InitVehicle()
    {
        _vehicle.Init(transform, _effects);

        /* Init damage if needed */

        SaveSlot saveSlot = SaveManager.I.activeSlot;
        // Saved damage is reapplied only when the slot marks a new biome; otherwise the vehicle
        // keeps the damage it got from Init.
        bool isNewBiome = saveSlot.isNewBiome;
        if (isNewBiome) 
        {
            int damage = saveSlot.vehicleDamage;
            if (damage > 0)
            {
                _vehicle.OverrideDamage(damage);
            }
        }
    }

    private void InitCoopHandler()
    {
        BaseSidecarController sidecar = _vehicle.sidecar;
        // broDriver is read from the driver loader, so this must run after AddDrivers.
        BroDriverController driver = _driverLoader.broDriver;
        _coopHandler.Init(sidecar, driver);
    }
}
