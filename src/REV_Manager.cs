/*
 * Defines the challenge state and a base for challenge scene managers. On awake it takes the
 * master menu's leave button when leaving is allowed, subscribes to it, and captures then applies
 * optional physics settings; on start it fades in the start eclipse. A challenge ends through the
 * art presentation or the end eclipse, and both lead to LoadNextScene. On destroy the
 * subscription, physics settings, leave button and master-menu load flag are reset.
 */
using UnityEngine;
using System.Collections;

public enum REV_ChallengeState
{
    None,
    Play,
    Won,
    Lose,
    /// <summary>
    /// Failed is an alias with the same value as Lose, so Left gets 4 and a case on Lose also
    /// matches Failed.
    /// </summary>
    Failed = Lose,
    Left
}

public abstract class REV_Manager<T> : BaseSceneManager<T> where T : BaseSceneManager<T>
{
    [SerializeField, Optional] Physics2DSettings _physicsSettings;
    [SerializeField] protected WunderCamera _wunderCamera;
    [Header("Eclipse")]
    [SerializeField] protected UIEclipse _eclipse;
    [SerializeField] protected EclipsePreset _startEclipsePreset;
    [SerializeField, Optional] protected EclipsePreset _endEclipsePreset;
    [SerializeField, Optional] protected ArtifactPresentationController _artPresentation;

    protected abstract SceneName nextScene { get; }
    protected abstract TravelBook.ContentName travelBookContentName { get; }
    protected abstract ArtName receivedArt { get; }

    MasterMenuInternal.LeaveButton _leaveEventButton;

    public REV_ChallengeState challengeState { get; private set; }
    public bool isChallengeWon { get { return challengeState == REV_ChallengeState.Won; } }
    protected virtual bool isLeaveChallengePossible { get { return true; } }

    #region PRIVATE METHODS

    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        // The button is captured before Subscribe, which skips a null button. Physics settings are
        // captured before they are applied, so Restore can bring back the originals.
        CaptureLeaveEventButton();
        Subscribe();
        CapturePhysicsSettings();
        ApplyPhysicsSettings();
        InitArtPresentation();
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        // Both leave-button steps check MasterMenu.isDestroyed before touching the menu; clearing
        // the load flag keeps a later challenge from returning to the master scene.
        Unsubscribe();
        RestorePhysicsSettings();
        UpdateLeaveChallengeBtnState(false);
        ResetLoadStatus();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        FadeStartEclipse();
    }

    #endregion
    #region ART PRESENTATION
    protected void InitArtPresentation()
    {
        // Without either reference the presentation is never initialised.
        if (null != _artPresentation && null != _wunderCamera)
        {
            _artPresentation.Init(receivedArt, _wunderCamera.transform, _wunderCamera.slave.camera);
        }
    }

    protected virtual void RunArtPresentation(float delay = 0.0f)
    {
        if (null != _artPresentation)
        {
            StartCoroutine(RunArtPresentationCoroutine(delay));
        }
    }

    protected IEnumerator RunArtPresentationCoroutine(float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }

        _artPresentation.Run();

        // Yields the presentation's own wait object, so OnArtPresentationComplete runs only after
        // it finishes; by default that loads the next scene.
        yield return _artPresentation.wait;

        OnArtPresentationComplete();
    }

    protected virtual void OnArtPresentationComplete()
    { 
        LoadNextScene();
    }

    void ResetLoadStatus()
    {
        SaveManager.I.activeSlot.isChallengeLoadedViaMasterMenu = false;
    }
    #endregion
    #region SUB/UNSUB / LEAVE

    void Subscribe()
    {
        if (null != _leaveEventButton) { _leaveEventButton.onLeave += OnChallengeLeave; }
    }

    void Unsubscribe()
    {
        if (!MasterMenu.isDestroyed && null != _leaveEventButton) { _leaveEventButton.onLeave -= OnChallengeLeave; }
    }

    void CaptureLeaveEventButton()
    {
        if (isLeaveChallengePossible) 
        {
            _leaveEventButton = MasterMenu.I.leaveChallengeButton;
        }
    }

    protected void UpdateLeaveChallengeBtnState(bool isActive)
    {
        // Without leave permission, _leaveEventButton was never captured, so this returns before
        // touching it.
        if (!isLeaveChallengePossible) return;

        if (!MasterMenu.isDestroyed) 
        {
            _leaveEventButton.state = isActive;
        }
    }

    protected void UpdateChallengeState(REV_ChallengeState state) 
    {
        challengeState = state;

        // When leaving is not possible, the state is still recorded; only the leave button, never
        // captured, is left alone.
        if (!isLeaveChallengePossible) return;

        // Play enables the button, each end state disables it, and None leaves it as it is.
        switch (state)
        {
            case REV_ChallengeState.Play:  UpdateLeaveChallengeBtnState(true);  break;
            case REV_ChallengeState.Won:   UpdateLeaveChallengeBtnState(false); break;
            case REV_ChallengeState.Lose:  UpdateLeaveChallengeBtnState(false); break;
            case REV_ChallengeState.Left:  UpdateLeaveChallengeBtnState(false); break;
        }
    }

    protected virtual void OnChallengeLeave()
    {
        UpdateChallengeState(REV_ChallengeState.Left);
        UpdateLeaveChallengeBtnState(false);
    }
    #endregion
    #region NEXT SCENE

    public virtual void LoadNextScene()
    {
        UnlockTravelBookPhoto();

        // A challenge opened from the master menu returns there; otherwise play goes on to
        // nextScene. The photo is unlocked first in either case.
        SceneName sceneName = SaveManager.I.activeSlot.isChallengeLoadedViaMasterMenu ? SceneName.Master : nextScene;

        SceneLoadManager.I.LoadScene(sceneName);
    }

    protected virtual void UnlockTravelBookPhoto()
    {
        TravelBook.TravelBookManager.I.UnlockPhoto(travelBookContentName, false);
    }
    #endregion
    #region ECLIPSE

    protected void FadeStartEclipse()
    {
        EclipseHelper.Fade(_eclipse, _startEclipsePreset, null);
    }

    protected virtual void FadeEndEclipse()
    {
        // LoadNextScene runs when the end fade completes; the start fade has no callback.
        EclipseHelper.Fade(_eclipse, _endEclipsePreset, new DG.Tweening.TweenCallback(LoadNextScene));
    }
    #endregion
    #region PHYSICS SETTINGS
    /// <summary>
    /// Capture, Apply and Restore each do nothing when no settings asset is assigned.
    /// </summary>
    void CapturePhysicsSettings()
    {
        if (null != _physicsSettings)
        {
            _physicsSettings.Capture();
        }
    }

    void ApplyPhysicsSettings()
    {
        if (null != _physicsSettings)
        {
            _physicsSettings.Apply();
        }
    }

    void RestorePhysicsSettings()
    {
        if (null != _physicsSettings)
        {
            _physicsSettings.Restore();
        }
    }
    #endregion
}
