/*
 * Runs the scene from the maze inside to the ending outside. Start shows the inside objects,
 * points the camera at the hero and generates the maze. The hero is then pushed in and the
 * entering dialogue starts, and FixedUpdate turns input into hero moves while control is unlocked.
 * Leaving, through a challenge leave or the exit popup's Yes, fades to the outside objects and
 * plays a win or fail dialogue. Dialogue events then lead to the art presentation and the bird on
 * success, or to the stone head's song, the end eclipse and the next scene on failure.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;
using SC.Math;
using DG.Tweening;
using Random = UnityEngine.Random;

public class STRE_Manager : REV_Manager<STRE_Manager>
{
    #region Constants

    /// <summary>
    /// kHeroEntranceDelay is the wait in seconds before the hero is pushed into the maze.
    /// kRequiredPassedTiles is the passed-tile count from which a lost challenge plays FailTruth
    /// instead of FailLie.
    /// </summary>
    private const float kHeroEntranceDelay = 2.75f;
    private const int kRequiredPassedTiles = 25;

	#endregion

	#region Events

	public event Action onEnterInside;
	/// <summary>
	/// Raised from LeaveInsidePart. STRE_DialogueSystem uses it to switch to the outside speakers.
	/// </summary>
	public event Action onLeaveInside;
	
	#endregion

    #region Fields

    [Header("STE Parts")]
    [SerializeField] private GameObject[] _inside;
    [SerializeField] private GameObject[] _outside;
    
    [Header("Control")]
    [SerializeField] private STRE_DialogueSystem _dialogueSystem;
    [SerializeField] private STRE_AudioMixerController _audioMixerController;
    [SerializeField] private STRE_InsideChu _insideChu;
    [SerializeField] private STRE_OutsideChu _outsideChu;
    [SerializeField] private STRE_MobileController _mobileController;
    [SerializeField] private STRE_CameraController _cameraController;
    [SerializeField] private STRE_MazeController _mazeController;
    [SerializeField] private STRE_MusicPlayerController _musicPlayerController;
    [SerializeField] private STRE_StoneHeadController _insideStoneHead;
    [SerializeField] private STRE_OutsideStoneHeadController _outsideStoneHead;
    [SerializeField] private STRE_BirdController _birdController;
    
    [Header("EclipsePresets")]
    [SerializeField] private EclipsePreset _leaveInsideEclipsePreset;
    [SerializeField] private EclipsePreset _enterOutsideEclipsePreset;
    [SerializeField] EclipsePreset _birdPartEclipse;
    [SerializeField] private EclipsePreset _endFailEclipsePreset;
    [SerializeField] private EclipsePreset _endSuccessEclipsePreset;

    /// <summary>
    /// HeroControl reads this every fixed step, and only SetControllableByPlayer changes it.
    /// </summary>
    private bool _isPlayerControllable;

    [SerializeField] private float _artPresentationDelay = 2f;

    #endregion

    #region Internal API

	public STRE_InsideChu insideChu { get { return _insideChu; } }
	public STRE_DialogueSystem dialogueSystem { get { return _dialogueSystem; } }

	protected override SceneName nextScene { get { return SceneName.STL; } }
	protected override TravelBook.ContentName travelBookContentName { get { return TravelBook.ContentName.ST_Photo_Event; } }
	protected override ArtName receivedArt { get { return ArtName.Walkman; } }

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        _zoneManager.Init();
        UpdateChallengeState(REV_ChallengeState.Play);
        // The outside stone head gets FadeEndEclipse as its callback, and the music player gets
        // OnMusicPlayerGrab.
        _outsideStoneHead.Init(FadeEndEclipse);
        _musicPlayerController.Init(OnMusicPlayerGrab);
    }

    protected override void StartInternal()
    {
        base.StartInternal();
        BindConversationEvents();
        // The follower target is stored before SetMode(Mode.Inside) because that mode follows
        // whatever transform is stored. Touch input stays disabled until a dialogue event unlocks
        // control.
        SetActiveInside(true);
        SetActiveOutside(false);
        _mobileController.enabled = false;
        _cameraController.SetFollowerTargetTransform(_insideChu.chuTransform);
        _cameraController.SetMode(STRE_CameraController.Mode.Inside);
        ReloadMaze();
    }

    public void BindConversationEvent(STE_DialogueEventName eventName, UnityAction action)
	{
        _dialogueSystem.BindConversationEvent(eventName, action);
	}

    private void BindConversationEvents()
    {
        // Dialogue event names map onto hero control and the two outcome handlers, so the
        // dialogues themselves drive these steps.
        BindConversationEvent(STE_DialogueEventName.LockHeroControl, () => { SetControllableByPlayer(false); });
        BindConversationEvent(STE_DialogueEventName.UnlockHeroControl, () => { SetControllableByPlayer(true); });
        BindConversationEvent(STE_DialogueEventName.ChallengeFail, OnFailDialogueComplete);
        BindConversationEvent(STE_DialogueEventName.ChallengeSuccess, OnSuccessDialogueComplete);
    }

    private void FixedUpdate()
    { 
        HeroControl();
    }

    #endregion

    #region Switch parts

    public void SetActiveInside(bool state)
    {
        for (int i = 0; i < _inside.Length; i++)
        {
          _inside[i].SetActive(state);  
        }
    }

    public void SetActiveOutside(bool state)
    {
        for (int i = 0; i < _outside.Length; i++)
        {
            _outside[i].SetActive(state);
        }
    }

    #endregion

    #region Inside Part

    public void LeaveInsidePart()
    {
        SetControllableByPlayer(false);
        // Control is locked first, so HeroControl moves nothing during the fade.
        // OnEnterOutsidePart runs when the leave eclipse ends, while the mixer snapshot and
        // onLeaveInside take effect right away.
        _mazeController.FadeOutViewDistance(0f);
        EclipseHelper.Fade(_eclipse, _leaveInsideEclipsePreset, OnEnterOutsidePart);
        _audioMixerController.SetOutsideSnapshot();
        DelegateUtility.InvokeSafe(onLeaveInside);
    }

    public void ShowExitPopup(Action OnYesSelected, Action OnNoSelected)
    {
        SetControllableByPlayer(false);

        // Each wrapper runs the manager's own handling before the caller's callback.
        Action onYesSelected = () =>
        {
            OnExitPopupYes();
	        DelegateUtility.InvokeSafe(OnYesSelected);
        };

        Action onNoSelected = () =>
        {
            OnExitPopupNo();
	        DelegateUtility.InvokeSafe(OnNoSelected);
        };
        
        PopupWindow.I.Open("General_Popup_Title_STRE_NoPlayerLeaveTheScene", onYesSelected, onNoSelected, ButtonName.Yes, ButtonName.No, false, CloseButton.Both, true);
    }
	
    public void Event_LockHeroControl()
	{
		SetControllableByPlayer(false);
	}
    
	public void Event_UnlockHeroControl()
	{
		SetControllableByPlayer(true);
	}
    #endregion

    #region Maze part particularity

    [BitStrap.Button]
    private void ReloadMaze()
    {
        // Generate must come first because both placements read GetMaze().
        _mazeController.Generate();
        PlaceChu();
        PlaceMusicPlayer();
    }

    private void PlaceChu()
    {
        Vector2i entrance = _mazeController.GetMaze().Entrance;
        // The hero starts one tile left of the entrance, so the rightward push lands it on the
        // entrance. For example, entrance (0, 5) with 0.2 tiles gives (-0.2, 1.0, 0).
        Vector3 position = new Vector3((entrance.x - 1) * STRE_Helper.tileSize.x,
										   entrance.y * STRE_Helper.tileSize.y, 0);       
        _insideChu.SetPosition(position);
        // After 2.75 seconds the hero is moved one tile right, and 0.5 seconds later
        // OnEnterInsidePart runs, about 3.25 seconds after placement.
        CoroutineUtility.Invoke(this, PlacingСhuPush, kHeroEntranceDelay, false);
    }

    private void PlacingСhuPush()
    {
        _insideChu.Move(Vector2i.right, 0.5f);
        CoroutineUtility.Invoke(this, OnEnterInsidePart, 0.5f, false);
    }

    private void PlaceMusicPlayer()
    {
        // The music player goes on the maze's highest-weight tile with no column offset, and its
        // draw order comes from STRE_Helper.GetTileOrder for that tile.
        Vector2i playerPos = _mazeController.GetMaze().WeightMap.MaxWeightCoord;
        Vector3 position = new Vector3(playerPos.x * STRE_Helper.tileSize.x,
									   playerPos.y * STRE_Helper.tileSize.y, 0);
		
        _musicPlayerController.SetPosition(position);
        _musicPlayerController.SetOrder(STRE_Helper.GetTileOrder(playerPos));
        _musicPlayerController.Play();
    }

    #endregion

    #region Hero control

    private void SetControllableByPlayer(bool state)
	{
		_isPlayerControllable = state;
		_mobileController.enabled = state;
        _insideChu.UpdateMoveState(state);
    }

    private void HeroControl()
    {
        if (!_isPlayerControllable) return;

        Vector2i direction = Vector2i.zero;
        InputType inputType = InputManager.I.primaryPlayer.type;

        // Touch players use the on-screen controller's direction, and any other input type uses
        // held buttons.
        if (inputType == InputType.Touch)
		{
            direction = HeroMobileControl();
        }
		else
		{
            direction = HeroPCandGPControl();
        }
		
		_insideChu.Move(direction);
    }


    /// <summary>
    /// Held buttons are summed, so up and right give a diagonal and opposite buttons cancel each
    /// other out.
    /// </summary>
    private Vector2i HeroPCandGPControl()
	{
        Vector2i direction = Vector2i.zero;
        InputPlayer inputPlayer = InputManager.I.primaryPlayer;

        if (inputPlayer.upHeld)
        {
            direction += Vector2i.up;
        }
        if (inputPlayer.downHeld)
        {
            direction += Vector2i.down;
        }
        if (inputPlayer.leftHeld)
        {
            direction += Vector2i.left;
        }
        if (inputPlayer.rightHeld)
        {
            direction += Vector2i.right;
        }

        return direction;
    }

    private Vector2i HeroMobileControl()
	{
		return _mobileController.direction;
	}

    #endregion

    #region Outside part

    private void PlayOutsideDialogue()
    {
	    // When the challenge is not won, 30 passed tiles give FailTruth and 10 give FailLie.
	    // Exactly 25 is already enough for FailTruth.
	    bool isFail = _insideStoneHead.passedTilesCount >= kRequiredPassedTiles;
        STRE_DialogueSystem.Dialogue dialogue = isChallengeWon ? STRE_DialogueSystem.Dialogue.Win
	        : isFail ? STRE_DialogueSystem.Dialogue.FailTruth : STRE_DialogueSystem.Dialogue.FailLie;
        _dialogueSystem.PlayDialogue(dialogue);
    }

    private void SetChallengeCompletion()
    {
    	// Both outcome handlers set this, so the challenge is stored as complete whether it was
    	// won or lost.
    	SaveManager.I.activeSlot.persistentBiomeData.st.challenge.isComplete = true;
    }
    #endregion

    #region Events

    protected override void OnChallengeLeave()
	{
		base.OnChallengeLeave();
		// Any running dialogue stops and the photo unlocks before the shared leave path runs.
		_dialogueSystem.StopCurrentDialogue();
        UnlockTravelBookPhoto();
		LeaveInsidePart();
	}

	protected override void OnArtPresentationComplete()
	{
		BirdPart();
        // The art presentation is switched off at frame end, after BirdPart has started.
        CoroutineUtility.InvokeFrameEnd(this, () =>
	    {
		    _artPresentation.SetState(false);
	    });
	}

	private void OnEnterInsidePart()
	{
		_dialogueSystem.PlayDialogue(STRE_DialogueSystem.Dialogue.Entering);
		DelegateUtility.InvokeSafe(onEnterInside);
	}

	private void OnEnterOutsidePart()
	{
		// This runs from the leave eclipse callback, so the object groups swap before the outside
		// fade. The outcome dialogue starts when that fade completes.
		SetActiveInside(false);
        SetActiveOutside(true);
        _cameraController.SetMode(STRE_CameraController.Mode.OutsideDialogue);
		_dialogueSystem.StopCurrentDialogue();
        EclipseHelper.Fade(_eclipse, _enterOutsideEclipsePreset, PlayOutsideDialogue);
	}

	private void OnSuccessDialogueComplete()
	{
		_outsideChu.WalkAway();
        _outsideStoneHead.LookForward();
		SetChallengeCompletion();
		// The art presentation starts after _artPresentationDelay seconds, and
		// OnArtPresentationComplete then starts BirdPart.
		RunArtPresentation(_artPresentationDelay);
	}

	private void OnFailDialogueComplete()
	{
		float delay = _endFailEclipsePreset.delay;
		float duration = _endFailEclipsePreset.duration;
		// The song uses the fail preset's delay and duration, the same values FadeEndEclipse uses
		// when the challenge is not won.
		CoroutineUtility.Invoke(this, () => { _outsideStoneHead.SingSong(duration); }, delay, false);
        SetChallengeCompletion();
        FadeEndEclipse();
	}
    
	private void OnMusicPlayerGrab()
	{
		// Grabbing the music player marks the challenge as Won.
		UpdateChallengeState(REV_ChallengeState.Won);
	}
    
	private void OnExitPopupYes()
	{
		LeaveInsidePart();
		UpdateChallengeState(REV_ChallengeState.Left);
	}
	
	private void OnExitPopupNo()
	{
		SetControllableByPlayer(true);
	}

	#endregion

    #region Bird part

    public void BirdPart()
    {
	    RestoreGameplayVolume();        
        _cameraController.SetMode(STRE_CameraController.Mode.OutsideButthurt);
        // The bird starts landing only when the bird eclipse fade finishes.
        EclipseHelper.Fade(_eclipse, _birdPartEclipse, _birdController.LandOnHead);
    }

    #endregion

    #region Challenge-Fail Outro

    protected override void FadeEndEclipse()
	{
		// The preset depends on the outcome. The master volume fades to zero with the same
		// duration and delay, so sound and picture end together before LoadNextScene.
		EclipsePreset preset = isChallengeWon ? 
		_endSuccessEclipsePreset : _endFailEclipsePreset;
		
		EclipseHelper.Fade(_eclipse, preset, LoadNextScene);
		
		GameplayMixerManager.I.server.FadeMasterVolume(0f, preset.duration, preset.delay, false, Ease.Linear);
	}

    #endregion
}
