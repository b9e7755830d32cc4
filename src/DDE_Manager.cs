/*
 * Scene singleton. On Awake it initialises the dialogue players, popup, zones and camera; on Start
 * it reads the saved challenge state and applies it to Chu and the camera. Other objects report
 * progress through RaiseSceneEvent and RaiseSearchStateEvent, which notify listeners and switch
 * the challenge state or mouse activity. Using the Clothes key wins the challenge, and leaving the
 * challenge notifies Chu and ends the search state.
 */
using UnityEngine;
using DALRITRO.Utilities;
using UnityEngine.Events;

public class DDE_Manager : REV_Manager<DDE_Manager>
{
    [SerializeField]
    private DDE_PrimaryDialoguePlayer _primaryDialoguePlayer;
    [SerializeField]
    private DDE_SecondaryDialoguePlayer _secondaryDialoguePlayer;
    [SerializeField]
    private DDE_Chu _chu;
    [SerializeField]
    private DDE_Mummy _mummy;
    [SerializeField]
    private DDE_TV _tv;
    [SerializeField]
    private DDE_ChoicePopup _choicePopup;
    [SerializeField]
    private DDE_CameraController _cameraController;
    [SerializeField]
    private MouseActivityController _mouseActivityController;

    public DDE_Chu chu
    {
        get
        {
            return _chu;
        }
    }

    public DDE_CameraController cameraController
    {
        get
        {
            return _cameraController;
        }
    }

    public bool isChallengeLeft
    {
        get
        {
            return challengeState == REV_ChallengeState.Left;
        }
    }

    protected override SceneName nextScene
    {
        get
        {
            return SceneName.DDL;
        }
    }

    protected override TravelBook.ContentName travelBookContentName
    {
        get
        {
            return TravelBook.ContentName.DD_Photo_Event;
        }
    }

    protected override ArtName receivedArt
    {
        get
        {
            return ArtName.Firework;
        }
    }

    /// <summary>
    /// sceneEventRaised gets each reported scene event, searchStateChanged each search toggle, and
    /// onChallengeLeft fires when the player leaves the challenge.
    /// </summary>
    public event System.Action<DDE_SceneEvent> sceneEventRaised;
    public event System.Action<bool> searchStateChanged;
    public event System.Action onChallengeLeft;

    /// <summary>
    /// The players are initialised here, before Start, where SetSceneState makes Chu bind its
    /// dialogue callbacks.
    /// </summary>
    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        _secondaryDialoguePlayer.Init();
        _primaryDialoguePlayer.Init();
        _choicePopup.Init();
        _zoneManager.Init();
        _cameraController.Init();

        Subscribe();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        // The saved state decides the entry: Search puts Chu at the search point and starts Play,
        // while Usual plays the intro fall.
        DDE_SceneState sceneState = SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.state;
        SetSceneState(sceneState);

        BindDialogueEventOnPrimary(DDE_DialogueEventName.OutroDialogueFinished, OnOutroDialogueFinished);
        BindDialogueEventOnPrimary(DDE_DialogueEventName.LeaveRocketDialogueFinished, () => RunArtPresentation(0));
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        Unsubscribe();
        UpdateLeaveChallengeBtnState(false);
    }

    private void Subscribe()
    {
        DDE_LockedObject.keyUsed += OnKeyUse;
    }

    private void Unsubscribe()
    {
        DDE_LockedObject.keyUsed -= OnKeyUse;
    }

    /// <summary>
    /// Completion is saved whenever the outro finishes, but the end eclipse fades only if the
    /// challenge state is Left.
    /// </summary>
    private void OnOutroDialogueFinished()
    {
        SaveManager.I.activeSlot.persistentBiomeData.dd.challenge.isComplete = true;

        if (isChallengeLeft)
        {
            FadeEndEclipse();
        }
    }

    /// <summary>
    /// Listeners hear the event before the state changes, so while they run challengeState still
    /// holds its previous value.
    /// </summary>
    public void RaiseSceneEvent(DDE_SceneEvent sceneEvent)
    {
        sceneEventRaised.InvokeSafe(sceneEvent);

        if (sceneEvent == DDE_SceneEvent.ChuReachedSearchPoint)
        {
            UpdateChallengeState(REV_ChallengeState.Play);
        }
    }

    /// <summary>
    /// Passing true disables mouse activity with Disable(true); passing false enables it again.
    /// </summary>
    public void RaiseSearchStateEvent(bool isSearchStateActive)
    {
        searchStateChanged.InvokeSafe(isSearchStateActive);

        UpdateMouseActivityController(isSearchStateActive);
    }

    #region dialogue logic
    public void BindDialogueEventOnPrimary(DDE_DialogueEventName eventName, UnityAction action)
    {
        _primaryDialoguePlayer.BindEvent(eventName, action);
    }

    public void BindDialogueEventOnSecondary(DDE_DialogueEventName eventName, UnityAction action)
    {
        _secondaryDialoguePlayer.BindEvent(eventName, action);
    }
    #endregion

    #region scene state handlers
    /// <summary>
    /// For Search, Play is set before Chu and the camera are updated.
    /// </summary>
    private void SetSceneState(DDE_SceneState state)
    {
        if (state == DDE_SceneState.Search)
        {
            UpdateChallengeState(REV_ChallengeState.Play);
        }

        _chu.UpdateChuToSceneState(state);
        _cameraController.UpdateCamToSceneState(state);
    }
    #endregion

    #region challenge state logic
    /// <summary>
    /// Only the Clothes key wins; other keys leave the challenge state unchanged.
    /// </summary>
    private void OnKeyUse(DDE_KeyType type)
    {
        if (type == DDE_KeyType.Clothes)
        {
            UpdateChallengeState(REV_ChallengeState.Won);
        }
    }

    /// <summary>
    /// Chu snaps to the search point through onChallengeLeft before the search-state listeners hear
    /// false.
    /// </summary>
    protected override void OnChallengeLeave()
    {
        base.OnChallengeLeave();

        onChallengeLeft.InvokeSafe();
        RaiseSearchStateEvent(false);
    }
    #endregion

    private void UpdateMouseActivityController(bool isSearching)
    {
        if (isSearching)
        {
            _mouseActivityController.Disable(true);
        }
        else
        {
            _mouseActivityController.Enable();
        }
    }
}
