/*
 * Runs the boss race. On the first visit it plays a scripted intro, and otherwise a short reveal;
 * both paths end with gameplay generation running and the boss music started. The intro flag is
 * read from the save in Awake and is cleared in the save as soon as Run picks the intro, so the
 * next read takes the usual path. StartInternal initialises the boss, the music and the win
 * controller before Run starts either coroutine.
 */
using UnityEngine;
using System.Collections;
using DALRITRO.Utilities;

public class KCB_Manager : BaseBossRaceManager
{
    [Header("Main")]
    [SerializeField]
    private KCB_WinController _winController = null;

    [SerializeField]
    private ReverseDistanceMarkerGenerator _markerGenerator = null;

    [SerializeField]
    private KCB_OstController _ostController = null;

    [SerializeField]
    private TickableGenerator[] _generators = null;

    [Header("Boss")]
    [SerializeField]
    private GiantBoss _boss = null;

    [SerializeField]
    private Dialogue _firstRevealDialogue_0 = null;
    [SerializeField]
    private Dialogue _firstRevealDialogue_1 = null;
    [SerializeField]
    private DialogueContainer _subsRevealDialogues = null;

    [SerializeField]
    private float _bossFirstAppearDelay = 10.0f;
    [SerializeField]
    private float _bossFirstDialogueDelay = 1.0f;
    [SerializeField]
    private float _bossSubsDialogueDelay = 4.0f;

    private bool _isIntro = false;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        InitIntro();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _boss.Init(_vehicle);
        _ostController.Init(_vehicle);
        _winController.Init(_boss);

        Run();
    }

    private void InitIntro()
    {
        _isIntro = SaveManager.I.activeSlot.sessionBiomeData.kc.boss.intro;
    }

    private void Run()
    {
        if (_isIntro)
        {
            // Cleared before the intro coroutine starts, so the flag is already false while the
            // intro plays.
            SaveManager.I.activeSlot.sessionBiomeData.kc.boss.intro = false;
            StartCoroutine(RunIntroCoroutine());
        }
        else
        {
            StartCoroutine(RunUsualCoroutine());
        }
    }

    private IEnumerator RunIntroCoroutine()
    {
        // During the intro, environment and gameplay generators are off and the UI is hidden until
        // the boss has arrived and both reveal dialogues are done.
        SetGeneratorsState(false);
        DisableGameplayGeneration();

        yield return new WaitForSeconds(_bossFirstAppearDelay);

        _boss.RevealBehind();

        yield return new WaitForSeconds(_bossFirstDialogueDelay);

        _dialoguePlayer.Play(_firstRevealDialogue_0);

        // Waits for the boss to reach its destination before the second line plays; the waits
        // before this are 10 s and 1 s by default.
        yield return _boss.destinationWait;

        _dialoguePlayer.Play(_firstRevealDialogue_1);
        yield return _dialoguePlayer.wait;

        EnableGameplayGeneration();
        SetGeneratorsState(true);

        // On the intro path the music starts only at the end, after generation is back on.
        _boss.FadeOutStepEffects(false);
        _ostController.Run();
    }

    private IEnumerator RunUsualCoroutine()
    {
        // The usual path enables gameplay generation but leaves the _generators array as it is;
        // the random follow-up dialogue plays 4 s later by default.
        _boss.RevealClose();
        _ostController.Run();

        ShowBagAfterDelay(1.0f);
        EnableGameplayGeneration();

        yield return new WaitForSeconds(_bossSubsDialogueDelay);   
        _dialoguePlayer.Play(DialogueContainerHelper.GetRandomDialogue(_subsRevealDialogues));
    }

    private void EnableGameplayGeneration()
    {
        _reactionController.enabled = true;
        _worldBuilder.mushroomGenerator.enabled = true;
        _worldBuilder.obstacleGenerator.enabled = true;
        _worldBuilder.powerupGenerator.enabled = true;

        // Reverse distance markers count from the world's current moment, so distance starts where
        // gameplay resumes.
        _markerGenerator.startMoment = _worldBuilder.moment;
        _markerGenerator.enabled = true;

        _uiController.ShowUI(false);
    }

    private void DisableGameplayGeneration()
    {
        _reactionController.enabled = false;
        _worldBuilder.mushroomGenerator.enabled = false;
        _worldBuilder.obstacleGenerator.enabled = false;
        _worldBuilder.powerupGenerator.enabled = false;
        _markerGenerator.enabled = false;

        _uiController.HideUI(true);
    }

    private void SetGeneratorsState(bool state)
    {
        for (int i = 0, count = _generators.Length; i < count; i++)
        {
            _generators[i].enabled = state;
        }
    }
}
