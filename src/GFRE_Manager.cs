/*
 * Runs the GF challenge scene as a sequence driven by dialogue events and loop results. ChuArrived
 * plays the arrival dialogue, and the handlers bound in BindConversationEvents schedule tutorial
 * and game loops through GFRE_AudioController. The OnSuccess and OnFailure methods match the
 * Action and Action<NoteColor> shapes that GFRE_FailController.Schedule accepts; they hide the
 * controls, advance counters and play the next dialogue. Game success or failure sets the
 * challenge state, saves completion and leaves the xylophone in free play, and the exit popup then
 * leads to NextScene or StayInScene.
 */
using DALRITRO;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class GFRE_Manager : REV_Manager<GFRE_Manager>
{
    // Constants -------------------------------------------------------------------------

    private const int kSwipeTipTimes = 2;

    // Editing ---------------------------------------------------------------------------

    [Header("GFE")]
    [SerializeField]
    private GFRE_ChuManager _chuManager;
    [SerializeField]
    private GFRE_DeermanController _deermanController;
    [SerializeField]
    private GFRE_FireFlyGenerator _fireFlyGenerator;
    [SerializeField]
    private GFRE_Xylo _xylo;
    [SerializeField]
    private GFRE_HintsManager _hintManager;
    [SerializeField]
    private GFRE_StandController _standController;
    [SerializeField]
    private GFRE_PointerController _pointerController;
    [SerializeField]
    private GFRE_SwipeTip _swipeTip;

    [Header("Dialogues")]
    [SerializeField]
    private BaseDialoguePlayer _dialoguePlayer;
    [SerializeField]
    private GFE_DialogueEventContainer _eventContainer;
    [SerializeField]
    private BaseDialogue _arrivalDialogue;
    [SerializeField]
    private BaseDialogue _tutorialFailDialogue;
    [SerializeField]
    private BaseDialogue[] _tutorialLoopsWinDialogues;
    [SerializeField]
    private BaseDialogue[] _gameLoopsWinDialogues;
    [SerializeField]
    private BaseDialogue[] _gameLoopsFailDialogues;

    private int _tutorialLoopsWon;
    private int _gameLoopsWon;
    private int _gameLoopsFailed;

    private GFRE_AudioController _audioController;
    private GFRE_FailController _failController;

    // Properties ------------------------------------------------------------------------

    protected override SceneName nextScene => SceneName.GFL;
    protected override TravelBook.ContentName travelBookContentName => TravelBook.ContentName.GF_Photo_Event;
    protected override ArtName receivedArt => ArtName.Jar;

    // Inherited -------------------------------------------------------------------------

    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        // Both controllers are read from this GameObject in Awake, before StartInternal calls
        // _audioController.Init.
        CaptureControllers();
        UpdateChallengeState(REV_ChallengeState.Play);
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _fireFlyGenerator.Init();
        _audioController.Init();
        _dialoguePlayer.Init(); 
        _zoneManager.Init();
        _chuManager.Arrive();
        BindConversationEvents();
    }

    // Custom members --------------------------------------------------------------------
    
    private void CaptureControllers()
    {
        _audioController = GetComponent<GFRE_AudioController>();
        _failController = GetComponent<GFRE_FailController>();
    }
    
    private void BindConversationEvents()
    {
        // Each event name from the dialogue event container is routed to the matching Event_
        // handler for this player.
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.ArrivalDialogueEnd,Event_ArrivalDialogueEnd);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.RepeatTutorial,Event_RepeatTutorial);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.NextTutorial, Event_NextTutorial);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.NextGame, Event_NextGame);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.RepeatGame, Event_RepeatGame);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.GameSuccess, Event_GameSucceeded);
        _eventContainer.Bind(_dialoguePlayer, GFE_DialogueEventName.GameFailed, Event_GameFailed);
    }

    public void ShowExitPopup()
    {
        _xylo.SetActive(false);
        // The xylophone is made inactive first; the Yes answer runs NextScene and the No answer
        // runs StayInScene.
        PopupWindow.I.Open(
            "General_Popup_Title_LeaveTheScene",
            NextScene, 
            StayInScene, 
            ButtonName.Yes, 
            ButtonName.No,
            false,
            CloseButton.Both,
            true);
    }
    
    public void StayInScene()
    {
        _xylo.SetActive(true);

        // Back in the scene after a win, the clue is shown again.
        if(isChallengeWon)
            _deermanController.ShowClue();
    }

    public void NextScene()
    {
        _xylo.Hide();
        _audioController.FadeAudioSources();

        // In the Play state neither branch runs, so only the xylophone hiding and the audio fade
        // happen.
        if(challengeState == REV_ChallengeState.Won)
        {
            _deermanController.Stop();
            RunArtPresentation(0f);
        }
        else if(challengeState == REV_ChallengeState.Failed)
        {
            _xylo.Hide();
            FadeEndEclipse();
        }
    }

    public void ChuArrived()
    {
        _dialoguePlayer.Play(_arrivalDialogue);
    }

    public void Event_ArrivalDialogueEnd()
    {
        ShowControls();
        // The intro melody part is scheduled before the tutorial loop indexed by the number of
        // tutorial loops won.
        _audioController.ScheduleLoopSplit(GFRE.LoopMelody.Intro);
        _audioController.ScheduleTutorialLoop(_tutorialLoopsWon);
    }

    public void Event_RepeatTutorial()
    {
        // Repeats the loop at the unchanged index, since a tutorial failure does not advance
        // _tutorialLoopsWon.
        _audioController.RepeatTutorialLoop(_tutorialLoopsWon);
        ShowControls();
    }

    public void Event_NextTutorial()
    {
        _audioController.ScheduleTutorialLoop(_tutorialLoopsWon);
        ShowControls();
    }

    public void Event_RepeatGame()
    {
        _audioController.RepeatGameLoop(_gameLoopsWon);
        ShowControls();
    }

    public void Event_NextGame()
    {
        // Game1 plays until the first game loop is won, and Game2 for every later one.
        GFRE.LoopMelody melodyPart = _gameLoopsWon == 0
            ? GFRE.LoopMelody.Game1
            : GFRE.LoopMelody.Game2;

        _audioController.ScheduleLoopSplit(melodyPart);
        _audioController.ScheduleGameLoop(_gameLoopsWon);
        ShowControls();
    }

    public void Event_GameFailed()
    {
        UpdateChallengeState(REV_ChallengeState.Failed);
        SetChallengeCompletion();

        _xylo.Show();
        // With key checks off, GFRE_FailController.CheckNote accepts every note from here on.
        _failController.DisableKeyCheck();
        _deermanController.Leave();
        
        _pointerController.Activate();
        SetXyloInputState(true);
    }

    public void Event_GameSucceeded()
    {
        UpdateChallengeState(REV_ChallengeState.Won);
        SetChallengeCompletion();
        
        _xylo.Show();
        _failController.DisableKeyCheck();
        _deermanController.ShowClue();
        _deermanController.WalkAround();

        SetXyloInputState(true);
    }

    public void OnSuccessTutorialLoop()
    {
        HideControls();
        
        // The index is read before the increment: the first win plays dialogue 0 and sets the
        // count to 1, which the next tutorial loop then uses.
        BaseDialogue nextDialogue = _tutorialLoopsWinDialogues[_tutorialLoopsWon++];
        _dialoguePlayer.Play(nextDialogue);
    }

    public void OnSuccessGameLoop()
    {
        HideControls();
        _fireFlyGenerator.GoToJars();
        
        BaseDialogue nextDialogue = _gameLoopsWinDialogues[_gameLoopsWon++];
        _dialoguePlayer.Play(nextDialogue);

        // With two win dialogues, the second win plays dialogue 1, brings the count to 2 and
        // schedules the outro as a success.
        if (_gameLoopsWinDialogues.Length == _gameLoopsWon)
            _audioController.ScheduleOutroPart(true);
    }
    
    public void SetXyloInputState(bool isActive)
    {
        _xylo.SetActive(isActive);
    }

    public void OnFailureTutorialLoop(GFRE.NoteColor correctColor)
    {
        _dialoguePlayer.Play(_tutorialFailDialogue);
        HideControls();
        StopHints();
        ShowSwipeTip(correctColor);
    }

    public void StopHints()
    {
        _audioController.StopHints();
    }

    /// <summary>
    /// The correct color is not used here; each game failure cracks the next jar and plays the next
    /// fail dialogue.
    /// </summary>
    public void OnFailureGameLoop(GFRE.NoteColor _)
    {
        HideControls();
        StopHints();
        _standController.CrackNextJar();

        BaseDialogue nextDialogue = _gameLoopsFailDialogues[_gameLoopsFailed++];
        _dialoguePlayer.Play(nextDialogue);

        // Once every fail dialogue has been played, the outro is scheduled as a failure.
        if (_gameLoopsFailDialogues.Length == _gameLoopsFailed)
            _audioController.ScheduleOutroPart(false);
    }
    
    private void ShowSwipeTip(GFRE.NoteColor correctColor)
    {
        // The swipe tip appears only on mobile, twice, in the direction mapped from the expected
        // note color.
        if (ApplicationUtility.isMobile)
        {
            Direction direction = GFRE.NoteColorToDirection(correctColor);
            _swipeTip.Show(direction, kSwipeTipTimes);
        }
    }

    private void ShowControls()
    {
        _xylo.Show();
        _hintManager.ShowFadeables();
    }
    
    private void HideControls()
    {
        _xylo.Hide();
        _hintManager.HideFadeables(0.5f);
    }

    protected override void OnChallengeLeave()
    {
        base.OnChallengeLeave();
        // Completion is saved before loading, so leaving the scene early still marks the challenge
        // complete.
        SetChallengeCompletion();
        LoadNextScene();
    }

    public override void LoadNextScene()
    {
        // The travel book photo is unlocked before the GFL scene load starts.
        UnlockTravelBookPhoto();
        SceneLoadManager.I.LoadScene(nextScene);
    }

    private void SetChallengeCompletion()
    {
        SaveManager.I.activeSlot.persistentBiomeData.gf.challenge.isComplete = true;
    }
}
