/*
 * Runs the tornado boss race. On awake it reads the intro flag from the save slot. On start it
 * wires the boss and win controller, then starts a coroutine that pauses gameplay, reveals the
 * boss after one delay and plays a reveal dialogue after a second delay. Once the dialogue
 * finishes, it turns gameplay generation back on and lets the boss attack. An intro run clears the
 * saved flag and uses the fixed dialogue with the "first" delays; other runs pick a random
 * dialogue with the "subs" delays.
 */
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

public partial class STB_Manager : BaseBossRaceManager
{
    [Header("Main")]
    [SerializeField] private STB_WinController _winController = null;
    [SerializeField] private ReverseDistanceMarkerGenerator _markerGenerator = null;

    [SerializeField] private float _bossFirstAppearDelay  = 10f;
    [SerializeField] private float _bossSubsAppearDelay   = 5f;

    [SerializeField] private float _bossFirstDialogueDelay = 8f;
    [SerializeField] private float _bossSubsDialogueDelay  = 4f;

    [Header("Boss")]
    [SerializeField] private STB_TornaBoss _boss                 = null;
    [SerializeField] private Dialogue      _firstRevealDialogue  = null;
    [SerializeField] private DialogueContainer _subsRevealDialogues = null;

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
        _winController.Init(_boss);

        StartCoroutine(RunCoroutine());
    }

    private void InitIntro()
    {
        _isIntro = SaveManager.I.activeSlot.sessionBiomeData.st.boss.intro;
    }

    private IEnumerator RunCoroutine()
    {
        // These starting values are overwritten in both branches below.
        float startDelay = _bossFirstAppearDelay;
        float dialogueDelay = _bossFirstDialogueDelay;

        BaseDialogue dialogue;
        if (_isIntro) {
            SaveManager.I.activeSlot.sessionBiomeData.st.boss.intro = false;
            dialogue = _firstRevealDialogue;
            startDelay = _bossFirstAppearDelay;
            dialogueDelay = _bossFirstDialogueDelay;
        } else {
            dialogue = DialogueContainerHelper.GetRandomDialogue(_subsRevealDialogues);
            startDelay = _bossSubsAppearDelay;
            dialogueDelay = _bossSubsDialogueDelay;
        }
        // Generation is off before the first wait, so no obstacles, pickups or markers are
        // produced until the dialogue has ended.
        DisableGameplayGeneration();

        // With the defaults, an intro run reveals the boss at 10 s and starts the dialogue 8 s
        // later; other runs reveal at 5 s and talk 4 s later.
        yield return new WaitForSeconds(startDelay);
        _boss.Reveal();

        yield return new WaitForSeconds(dialogueDelay);
        _dialoguePlayer.Play(dialogue);
        // Gameplay stays paused until the dialogue player's wait completes.
        yield return _dialoguePlayer.wait;

        EnableGameplayGeneration();
        _boss.Run();
    }

    private void EnableGameplayGeneration()
    {
        _reactionController.enabled = true;
        _worldBuilder.mushroomGenerator.enabled = true;
        _worldBuilder.obstacleGenerator.enabled = true;
        _worldBuilder.powerupGenerator.enabled = true;
        // As in the other boss manager, markers are counted from the world moment at which
        // generation resumes.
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
}
