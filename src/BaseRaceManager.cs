/*
 * Builds and tears down a race scene and exposes its parts through read-only properties.
 * StartInternal loads the vehicle first, because the inventory, reaction, damage, UI and
 * modificator setup all receive it. It then initialises the world and the optional pets and
 * mirage, places the vehicle on the surface, and subscribes to the vehicle's state changes.
 * Teardown disposes the input silence handler, writes the modificator stash back to the item
 * manager, unsubscribes, and clears static obstacle and hideable registries.
 */
using DG.Tweening;
using Mirage;
using Quests;
using Race;
using DALRITRO.Utilities;
using Reactions;
using UnityEngine;
using UnityEngine.Playables;
using Weather;

public abstract class BaseRaceManager : BaseSceneManager<BaseRaceManager>
{
    [Header("BaseRace")]
    [SerializeField] protected WunderCamera _camera;
    [SerializeField] protected WunderCameraExtra.WunderCameraParallax _cameraParallax;
    [SerializeField] protected UIEclipse _eclipse;
    [SerializeField] protected RaceUIController _uiController;
    [SerializeField, Optional] protected BaseRaceAudioController _audioController;
    [SerializeField] protected RaceCounters _raceCounters;
    [SerializeField] protected WorldBuilder _worldBuilder;
    [SerializeField] protected BaseVehicleLoader _vehicleLoader;
    [SerializeField] protected RaceFailController _failController;
    [SerializeField, Optional] protected DamageEffectController _damageEffectController;
    [SerializeField] protected RaceSceneSwitcher _switcher;
    [SerializeField, Optional] protected RacePetController _petController;
    [SerializeField] protected WeatherController _weatherController;
    [SerializeField, Optional] protected BaseMirageController _mirageController;
    [SerializeField] protected ReactionController _reactionController;
    [SerializeField] protected Transform _projectileRoot;
    [SerializeField] protected RectTransform _speechBubbleRoot;
    [SerializeField] protected Canvas _overlayCanvas;
    [SerializeField] protected RaceDialoguePlayer _dialoguePlayer;
    [SerializeField] protected AModificatorGenerator _modificatorGenerator;
    [SerializeField] protected AModificatorStash _modificatorStash;
    /// <summary>
    /// Created together with the manager rather than serialized. InitRaceInventoryComponents
    /// initialises it with the stash, the generator and the vehicle's modificator controller.
    /// </summary>
    protected MasterModificatorSlotsController _masterSlotsController = new MasterModificatorSlotsController();
    /// <summary>
    /// Set only in StartInternal from the vehicle loader; it is null before that, which is why
    /// Unsubscribe checks for null.
    /// </summary>
    protected BaseVehicleController _vehicle;
    protected InputSilenceHandler _inputSilenceHandler;
    /// <summary>
    /// The base zone manager cast to RaceZoneManager; start throws if the cast fails.
    /// </summary>
    protected RaceZoneManager _raceZoneManager;

    public WunderCamera camera { get { return _camera; } }
    public RaceZoneManager raceZoneManager { get { return _raceZoneManager; } }
    public WunderCameraExtra.WunderCameraParallax cameraParallax { get { return _cameraParallax; } }
    public UIEclipse eclipse { get { return _eclipse; } }
    public RaceUIController uiController { get { return _uiController; } }
    public BaseRaceAudioController audioController { get { return _audioController; } }
    public RaceCounters raceCounters { get { return _raceCounters; } }
    public WorldBuilder worldBuilder { get { return _worldBuilder; } }
    public RaceFailController failController { get { return _failController; } }
    public RaceSceneSwitcher switcher { get { return _switcher; } }
    public RacePetController petController { get { return _petController; } }
    public WeatherController weatherController { get { return _weatherController; } }
    public BaseMirageController mirageController { get { return _mirageController; } }
    public ReactionController reactionController { get { return _reactionController; } }
    public Transform projectileRoot { get { return _projectileRoot; } }
    public RectTransform speechBubbleRoot { get { return _speechBubbleRoot; } }
    public Canvas overlayCanvas { get { return _overlayCanvas; } }
    public RaceDialoguePlayer dialoguePlayer { get { return _dialoguePlayer; } }
    public BaseVehicleController vehicle { get { return _vehicle; } }
    public InputSilenceHandler inputSilenceHandler { get { return _inputSilenceHandler; } }
    public AModificatorGenerator modificatorGenerator { get { return _modificatorGenerator; } }
    public AModificatorStash modificatorStash { get { return _modificatorStash; } }
    public MasterModificatorSlotsController masterSlotsController { get { return _masterSlotsController; } }

    protected override void StartInternal()
    {
        base.StartInternal();

        // Created on each start and disposed in OnDestroyInternal.
        _inputSilenceHandler = new InputSilenceHandler(60f);

        _dialoguePlayer.Init();

        // The vehicle must exist before every later step here, since those steps receive _vehicle
        // or read its modificator controller.
        _vehicle = InitVehicle();

        _modificatorGenerator.Init();

        // Runs after the modificator generator's Init, because the master slots controller is
        // handed that generator.
        InitRaceInventoryComponents();

        InitVehicleDependents();

        ItemManager.I.SetNewShopItemsAsUnlocked();

        GumManager.I.Init();

        _uiController.Init(_vehicle);

        if (null != _petController)
        {
            _petController.Init();
        }

        _worldBuilder.Init();

        if (null != _mirageController)
        {
            _mirageController.Init();
        }

        InitVehiclePosition();

        Subscribe();
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        // Relies on StartInternal having run, since the handler is only created there.
        _inputSilenceHandler.Dispose();
        _modificatorStash.UpdateItemManager();

        Unsubscribe();

        // These are singletons and static helpers whose contents outlive the scene, so they are
        // cleared on destroy.
        ObstacleVisibilityManager.I.Clear();
        HideableHelper<IHideableEnvironmentItem>.Clear();
        HideableHelper<IHideableFrontEnvironmentItem>.Clear();
    }

    /// <summary>
    /// Overridable. Lives are initialised only when the inventory has them; then come the slots,
    /// the master slots controller and the zone manager, and finally RaceInventory with that zone
    /// manager.
    /// </summary>
    protected virtual void InitRaceInventoryComponents()
    {
        var r = RaceInventory.I;

        var lives = r.lives;
        if (null != lives)
        {
            lives.Init(_vehicle);
        }

        r.slotsController.Init();

        _masterSlotsController.Init(_modificatorStash, _modificatorGenerator, _vehicle.modificatorController);

        InitZoneManager();
        // RaceInventory receives the zone manager only after InitZoneManager has initialised it.
        r.Init(_zoneManager);
    }

    private void InitZoneManager()
    {
        _zoneManager.Init();
        _raceZoneManager = _zoneManager as RaceZoneManager;
        // Throws with the RaceZoneManager type in the message when the zone manager is of another
        // type.
        ThrowIf.Object.IsNull(_raceZoneManager, "Mandatory '{0}' is not found.", typeof(RaceZoneManager));
    }

    private BaseVehicleController InitVehicle()
    {
        return _vehicleLoader.Load();
    }

    /// <summary>
    /// Samples the surface inside the preset's appearance box around the vehicle's current XY. On a
    /// hit, the X and Y are set to the sampled point plus the appearance offset: a sampled (10, 2)
    /// with offset (0, 0.5) gives (10, 2.5). With no hit, the vehicle stays where it was loaded.
    /// </summary>
    private void InitVehiclePosition()
    {
        var preset = _vehicle.config;
        var vehicleTransform = _vehicle.transform;
        var position = (Vector2)vehicleTransform.position;
        if (SurfaceHelper.SampleBox(ref position, preset.appearanceSampleBox))
        {
            TransformUtility.ReplaceXY(vehicleTransform, preset.appearanceOffset + position);
        }
    }

    private void InitVehicleDependents()
    {
        InitReactionController(_vehicle);

        if (null != _damageEffectController)
        {
            _damageEffectController.Init(_vehicle);
        }
    }

    private void InitReactionController(BaseVehicleController vehicle)
    {
        // The reaction controller's dependency carries only the vehicle.
        var d = new ReactionController.Dependency { vehicle = vehicle };
        _reactionController.Init(d);
    }

    /// <summary>
    /// Mutes the gameplay mixer's master volume at once, then starts a linear fade back to 1.
    /// </summary>
    protected override void RestoreGameplayVolume()
    {
        var audio = GameplayMixerManager.I.server;
        audio.masterVolume = 0f;
        audio.FadeMasterVolume(1f, 0.1f, 0f, false, Ease.Linear);
    }

    /// <summary>
    /// Only the NonePartly level is raised to IfNotCrashed. Other levels and a missing trigger are
    /// left alone, so repeated state changes raise it at most once.
    /// </summary>
    private void UpdateCameraTriggerLevel()
    {
        var cameraTrigger = _camera.trigger;
        if (null != cameraTrigger)
        {
            var level = cameraTrigger.level;
            if (level == WunderCameraHelper.TriggerLevel.NonePartly)
            {
                cameraTrigger.level = WunderCameraHelper.TriggerLevel.IfNotCrashed;
            }
        }
    }

    private void OnVehicleStateChanged(VehicleState state)
    {
        // Crashed, RolledBack, AlmostStuck and Fallen share one handling; every other state is
        // ignored.
        switch (state)
        {
            case VehicleState.Crashed:
            case VehicleState.RolledBack:
            case VehicleState.AlmostStuck:
            case VehicleState.Fallen:
            {
                UpdateCameraTriggerLevel();

                break;
            }
        }
    }

    private void Subscribe()
    {
        _vehicle.onStateChanged += OnVehicleStateChanged;
    }

    private void Unsubscribe()
    {
        // The vehicle is null when start never loaded one, so destroy can still finish.
        if (null != _vehicle)
        {
            _vehicle.onStateChanged -= OnVehicleStateChanged;
        }
    }
}
