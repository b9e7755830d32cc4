/*
 * Runs the scene's challenge flow. Start initialises the zones, binds the dialogue event handlers
 * and starts the arrival coroutine: _chu and _spoloh arrive, the arrival dialogue plays, then _chu
 * walks to its spot while the camera returns to its defaults, and that return's completion calls
 * RaiseChallengeStartedEvent. Taking the meteorite out calls ChallengeComplete, which sets the won
 * state and the completion flag in the save slot data, plays the closing dialogue and runs the art
 * presentation. Leaving the challenge also sets completion and loads the next scene.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class RME_Manager : REV_Manager<RME_Manager>
{
    public event Action onChallengeCompleted;
    public event Action onChallengeStarted;

    [SerializeField] private RME_Chu _chu;
    [SerializeField] private RME_Spoloh _spoloh;
    [SerializeField] private RME_CameraController _cameraController;
    [SerializeField] private float _artPresentationDelay = 2f;

    [Header("DialogueSystem")]
    [SerializeField] private BaseDialoguePlayer _dialoguePlayer;
    [SerializeField] private RME_DialogueEventContainer _dialogueEventContainer;
    [SerializeField] private BaseDialogue _arrivalDialogue;
    [SerializeField] private BaseDialogue[] _mediumLevellDialogues;
    [SerializeField] private BaseDialogue _highLevelDialogue;
    [SerializeField] private BaseDialogue _challengeCompleteDialogue;

    /// <summary>
    /// Index into _mediumLevellDialogues that alternates between 0 and 1, so the array needs at
    /// least two entries.
    /// </summary>
    private int _dialogueFlipper;

    protected override SceneName nextScene => SceneName.RML;
    protected override TravelBook.ContentName travelBookContentName => TravelBook.ContentName.RM_Photo_Event;
    protected override ArtName receivedArt => ArtName.Meteorite;

    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        _dialoguePlayer.Init();
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        _zoneManager.Init();

        // Binding comes before the first dialogue so that events in the arrival dialogue already
        // reach their handlers.
        BindDialogueEvents();

        StartCoroutine(ArrivalCoroutine());
    }

    private IEnumerator ArrivalCoroutine()
    {
        _chu.Arrive();
        _spoloh.Arrive();

        // Only _chu's arrival is awaited; _spoloh's movement is not.
        yield return _chu.wait;

        _dialoguePlayer.Play(_arrivalDialogue);

        yield return _dialoguePlayer.wait;

        _chu.MoveToChallengePoint();
        _cameraController.TweenToDefaultState();
    }

    private IEnumerator ChallengeCompleteCoroutine()
    {
        UpdateChallengeState(REV_ChallengeState.Won);
        SetChallengeCompletion();

        _dialoguePlayer.Play(_challengeCompleteDialogue);

        yield return _dialoguePlayer.wait;

        RunArtPresentation(_artPresentationDelay);
    }

    private void BindDialogueEvents()
    {
        _dialogueEventContainer.Bind(_dialoguePlayer, RME_DialogueEventName.LockZones, _zoneManager.LockZones);
        _dialogueEventContainer.Bind(_dialoguePlayer, RME_DialogueEventName.ChuNoticedMeteorite, OnChuNoticedMeteorite);
        _dialogueEventContainer.Bind(_dialoguePlayer, RME_DialogueEventName.UnlockZones, _zoneManager.UnlockZones);
    }

    public void PlayMediumLevelDialogue()
    {
        // Example: successive calls read index 0, 1, 0, so the first and second medium dialogues
        // take turns.
        BaseDialogue dialogue = _mediumLevellDialogues[_dialogueFlipper];

        _dialogueFlipper = 1 - _dialogueFlipper;

        _dialoguePlayer.Play(dialogue);
    }

    public void PlayHighLevelDialogue()
    {
        _dialoguePlayer.Play(_highLevelDialogue);
    }

    public void RaiseChallengeStartedEvent()
    {
        DelegateUtility.InvokeSafe(onChallengeStarted);
        UpdateChallengeState(REV_ChallengeState.Play);
    }

    public void ChallengeComplete()
    {
        StartCoroutine(ChallengeCompleteCoroutine());
    }

    /// <summary>
    /// Bound to the ChuNoticedMeteorite dialogue event: the camera pans to show the meteorite while
    /// _spoloh heads to it.
    /// </summary>
    private void OnChuNoticedMeteorite()
    {
        _cameraController.TweenToRightFocusPoint();
        _spoloh.MoveToMeteoritePoint();
    }

    protected override void RunArtPresentation(float delay = 0)
    {
        base.RunArtPresentation(delay);
        ArtPresentationEclipse(delay);
    }

    private void ArtPresentationEclipse(float delay = 0)
    {
        _eclipse
            .From(0)
            .To(0.5f)
            .During(5)
            .Wait(delay)
            .Fade();
    }

    protected override void OnChallengeLeave()
    {
        base.OnChallengeLeave();

        SetChallengeCompletion();

        LoadNextScene();
    }

    /// <summary>
    /// Also reached from OnChallengeLeave, so onChallengeCompleted can be raised twice when the
    /// challenge is won and then left.
    /// </summary>
    private void SetChallengeCompletion()
    {
        DelegateUtility.InvokeSafe(onChallengeCompleted);
        SaveManager.I.activeSlot.persistentBiomeData.rm.challenge.isComplete = true;
    }
}
