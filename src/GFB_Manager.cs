/*
 * Sets up and runs a boss race. On awake it swaps in its own 2D physics settings and reads from
 * the active save slot whether the intro is due. On start it hands the vehicle to the boss, the
 * boss to the win controller, starts the boss audio and shifts the drivers along z, then passes
 * control to either the intro stage or the main stage. The physics settings are restored on
 * destroy, so awake and destroy stay paired. Gameplay generation (reactions, mushrooms, obstacles,
 * powerups, distance markers and UI) is switched on and off as one group.
 */
using DALRITRO.Utilities;
using UnityEngine;

public partial class GFB_Manager : BaseBossRaceManager
{
    [Header("GFB Spec.")]
    [SerializeField] private Physics2DSettings        _physicsSettings   = null;
    [SerializeField] private ReverseDistanceMarkerGenerator _markerGenerator = null;
    [SerializeField] private Transform _vehicleDriversRoot = null;

    [Header("Z-move trick")]
    [SerializeField]
    [Tooltip("Depends on camera near/far clipping planes")]
    private float                 _vehicleDriversZPosition = 8f;
    [Header("Main")]
    [SerializeField] private GFB_BearBoss _boss = null;
    [SerializeField] private GFB_WinController _winController = null;
    [SerializeField] private GFB_IntroStageController   _introStageController   = null;
    [SerializeField] private GFB_MainStageController _mainStageController = null;
    [SerializeField]
    private TickableGenerator[]       _hiddableEnvironmentGenerators = null;

    private GFB_AudioContoller _bossAudioController = null;
    private Coroutine          _runCoroutine        = null;

    private bool _isIntro = false;

    protected override Camera activeCamera => _introStageController.activeCamera;

    public GFB_AudioContoller bossAudioController => _bossAudioController;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        // Capture runs before Apply, and Restore runs in OnDestroyInternal, so this manager's
        // physics settings are in force only for its own lifetime.
        _physicsSettings.Capture();
        _physicsSettings.Apply();

        // The intro flag is read in Awake so it is already set when StartInternal passes it to the
        // audio controller and Run picks a stage.
        InitIntro();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _boss.Init(_vehicle);
        _winController.Init(_boss);

        InitAudioController();

        InitVehicleZPosition();

        // Run comes last, after the boss, win controller, audio and z positions are all set up.
        Run();
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        _physicsSettings.Restore();
    }

    public void HideEnvironment()
    {
        int count = _hiddableEnvironmentGenerators.Length;
        for (int i = 0; i < count; ++i) {
            _hiddableEnvironmentGenerators[i].enabled = false;
        }
    }

    public void EnableGameplayGeneration()
    {
        _reactionController.enabled = true;
        _worldBuilder.mushroomGenerator.enabled = true;
        _worldBuilder.obstacleGenerator.enabled = true;
        _worldBuilder.powerupGenerator.enabled = true;
        // The marker generator's start moment is set to the world builder's current moment before
        // it is enabled, so markers are counted from the point where generation resumes.
        _markerGenerator.startMoment = _worldBuilder.moment;
        _markerGenerator.enabled = true;
        _uiController.ShowUI(false);
    }

    public void DisableGameplayGeneration()
    {
        _reactionController.enabled = false;
        _worldBuilder.mushroomGenerator.enabled = false;
        _worldBuilder.obstacleGenerator.enabled = false;
        _worldBuilder.powerupGenerator.enabled = false;
        _markerGenerator.enabled = false;
        _uiController.HideUI(true);
    }

    private void InitAudioController()
    {
        // Nothing runs when there is no base audio controller. The intro flag is passed before
        // Init and Run.
        if (null != _audioController) {
            _bossAudioController = _audioController as GFB_AudioContoller;
            _bossAudioController.InitIntro(_isIntro);
            _bossAudioController.Init(_vehicle);
            _bossAudioController.Run();
        }
    }

    // Drivers and audio sources can not be put under Vehicle game object under Canvas.
    // Also drivers can not be put under Canvas at all.
    // In the same time now drivers are out of carming (witch is wrong anyway) no matter what z-position.
    // But in same case they're still could be seen!!!

    private void InitVehicleZPosition()
    {
        // The drivers root gets the configured z, while every AudioSource under the vehicle is
        // shifted by minus that amount. For example, with the default 8, a source at z 0 ends up
        // at z -8.
        _vehicleDriversRoot.ReplaceZ(_vehicleDriversZPosition);
        AudioSource[] audioSources = _vehicle.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource source in audioSources) {
            Transform transform = source.transform;
            Vector3 position = transform.position;
            position.z -= _vehicleDriversZPosition;
            transform.position = position;
        }
    }

    private void InitIntro()
    {
        // The intro flag lives in the per-slot session data for this boss.
        _isIntro = SaveManager.I.activeSlot.sessionBiomeData.gf.boss.intro;
    }

    private void Run()
    {
        // On an intro run the intro stage plays and the saved flag is cleared, so the next run in
        // this session goes straight to the main stage. Otherwise the intro stage is hidden and
        // the main stage runs.
        if (_isIntro) {
            _introStageController.Run();
            SaveManager.I.activeSlot.sessionBiomeData.gf.boss.intro = false;
        } else {
            _introStageController.Hide();
            _mainStageController.Run();
        }
    }
}
