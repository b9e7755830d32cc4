/*
 * Sets up the crow boss race. After the base start it initialises both crows, the music and the
 * win controller, then picks a path from the save's intro flag. The first-time path is a coroutine
 * that pauses generation and UI, shows the normal crow and a dialogue with input silenced, sends
 * that crow away, starts the music and reveals the boss with an intro attack. It then re-enables
 * the generators, holding obstacles back for a further delay. Otherwise the boss appears at once
 * with the subsequent reveal, and the music starts with no delay.
 */
using System.Collections;

using UnityEngine;

using DALRITRO.Utilities;

public class WFB_Manager : BaseBossRaceManager
{
    [Header("WFB Spec.")]
    [SerializeField]
    private ReverseDistanceMarkerGenerator      _markerGenerator;

    [SerializeField]
    private WFB.CrowNormalController            _crowNormal;

    [SerializeField]
    private WFB.CrowBossController              _crowBoss;

    [SerializeField]
    private WFB_WinController                   _winController;

    [SerializeField]
    private WFB.WFB_OstController               _ostController;

    [Header("Intro stage")]
    [SerializeField]
    private Dialogue                            _crowDialogue;

    /// <summary>
    /// Seconds from the normal crow's appearance to its dialogue; with the default of 4, the
    /// dialogue opens 4 s in.
    /// </summary>
    [SerializeField]
    private float                               _crowDialogueDelay      = 4f;

    /// <summary>
    /// Seconds from the normal crow leaving to the boss reveal, counted after the dialogue has
    /// finished.
    /// </summary>
    [SerializeField]
    private float                               _crowBossAppearanceDelay= 4f;

    [SerializeField]
    private float                               _crowIntroAttackDelay   = 2f;

    [SerializeField]
    private float                               _ostStartDelay;

    /// <summary>
    /// Seconds after markers, mushrooms and powerups resume before obstacles resume as well.
    /// </summary>
    [SerializeField]
    private float                               _afterIntroDelay;

    public WFB.CrowBossController crowBoss => _crowBoss;

    protected override void StartInternal()
    {
        base.StartInternal();

        _crowNormal.Init(_vehicle);
        _crowBoss.Init(_vehicle);
        _ostController.Init(_vehicle);
        _winController.Init(_crowBoss);

        PrepareRace();
    }

    private void PrepareRace()
    {
        var boss = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.wf.boss;

        bool intro = boss.intro;

        if (intro)
        {
            RunIntro();
            return;
        }

        RunUsual();
    }

    private IEnumerator IntroStageCoroutine()
    {
        var obstacleGenerator = _worldBuilder.obstacleGenerator;
        var mushroomGenerator = _worldBuilder.mushroomGenerator;
        var powerupGenerator = _worldBuilder.powerupGenerator;

        obstacleGenerator.enabled =
        mushroomGenerator.enabled =
        powerupGenerator.enabled =
        _markerGenerator.enabled = false;
        _uiController.HideUI(true);

        _crowNormal.Run();

        yield return new WaitForSeconds(_crowDialogueDelay);
        // Input is silenced only while the dialogue plays and is restored once
        // _dialoguePlayer.wait completes.
        _inputSilenceHandler.state = true;

        _dialoguePlayer.Play(_crowDialogue);

        yield return _dialoguePlayer.wait;
        _inputSilenceHandler.state = false;

        _crowNormal.Leave();

        _ostController.Run(_ostStartDelay);

        yield return new WaitForSeconds(_crowBossAppearanceDelay);

        _crowBoss.Run(WFB.CrowBossController.RevealType.First);
        _crowBoss.IntroAttack(_crowIntroAttackDelay);
        _uiController.ShowUI(false);

        // Markers count from the moment of the reveal.
        _markerGenerator.startMoment = _worldBuilder.moment;
        _markerGenerator.enabled =
        mushroomGenerator.enabled =
        powerupGenerator.enabled = true;

        // The flag is cleared only here, after the boss has appeared, so it stays set if the
        // coroutine stops earlier.
        UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.wf.boss.intro = false;

        yield return new WaitForSeconds(_afterIntroDelay);

        obstacleGenerator.enabled = true;
    }

    private void RunIntro()
    {
        StartCoroutine(IntroStageCoroutine());        
    }

    private void RunUsual()
    {
        _crowBoss.Run(WFB.CrowBossController.RevealType.Subsequent);
        ShowBagAfterDelay(1f);
        _ostController.Run(0f);
    }
}
