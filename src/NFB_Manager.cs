/*
 * Sets up this boss race. Awake reads and clears the save slot's intro flag, and Start initialises
 * the chuchunya and the win controller, then runs a coroutine that holds generation back until the
 * chuchunya's wait completes. During the wait, obstacles, mushrooms, powerups and markers are off,
 * the UI is hidden and pose reactions are disabled. Afterwards all of these are restored, and
 * markers count from the current world moment.
 */
using System.Collections;

using UnityEngine;

using DALRITRO.Utilities;

public class NFB_Manager : BaseBossRaceManager
{
    [Header("NFB Spec.")]
    [SerializeField]
    private ReverseDistanceMarkerGenerator _markerGenerator;

    [SerializeField]
    private ChuchunyaController _chuchunya;

    [SerializeField]
    private NFB_WinController _winController;

    private bool _isIntro;

    public ChuchunyaController chuchunya => _chuchunya;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        InitIntro();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _chuchunya.Init(_vehicle, _isIntro);
        _winController.Init();

        StartCoroutine(RunCoroutine());
    }

    private void InitIntro()
    {
        // The flag is cleared as soon as it is read, so later loads of this slot see false, while
        // _isIntro keeps this run's value.
        var boss = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.nf.boss;

        _isIntro = boss.intro;
        boss.intro = false;
    }

    private IEnumerator RunCoroutine()
    {
        var poseAspects = _reactionController.poseAspects;

        var obstacleGenerator = _worldBuilder.obstacleGenerator;
        var mushroomGenerator = _worldBuilder.mushroomGenerator;
        var powerupGenerator = _worldBuilder.powerupGenerator;

        obstacleGenerator.enabled =
        mushroomGenerator.enabled =
        powerupGenerator.enabled =
        _markerGenerator.enabled = false;
        _uiController.HideUI(true);
        Reactions.BasePoseReactionAspect.SetState(poseAspects, false);

        yield return _chuchunya.wait;

        _uiController.ShowUI(false);
        // Markers start from the moment play resumes, so the wait isn't counted in the distance.
        _markerGenerator.startMoment = _worldBuilder.moment;
        _markerGenerator.enabled =
        obstacleGenerator.enabled =
        mushroomGenerator.enabled =
        powerupGenerator.enabled = true;
        Reactions.BasePoseReactionAspect.SetState(poseAspects, true);
    }
}
