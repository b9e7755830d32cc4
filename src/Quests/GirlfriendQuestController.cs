/*
 * Drives a scripted scene in the SWR race scene. Init runs once to cache scene objects, set up the
 * speech bubble, speaker, event bindings and trigger, and then hide the controller. RunPassBy only
 * places the subscene ahead of the camera; RunQuest also clears powerups and environment past the
 * camera's right edge, arms the stop zone and dialogue trigger, and subscribes to the zone and the
 * fail controller. A default fail run starts the scripted part: reactions off, camera retargeted,
 * Chu stands up, Bro walks away, dialogue plays, and Chu walks with a left border that only moves
 * right. Entering the stop zone focuses the camera on the yowie, plays the last dialogue, disturbs
 * the yowie and switches the scene.
 */
using Race;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using WunderCameraExtra;

namespace Quests
{
public class GirlfriendQuestController : MonoBehaviour
{
    /// <summary>
    /// This is the extra distance added past the camera edge or the crash slide stop when placing
    /// the subscene.
    /// </summary>
    [SerializeField] float _subsceneOffset = 2f;
    [SerializeField] float _prevObstacleOffset = 1f;
    [SerializeField] PredefinedSegmentGenerator _segmentGenerator = null;
    [SerializeField] GirlfriendQuestYowie _yowie = null;
    [SerializeField] GirlfriendQuestDialogueTrigger _dialogueTrigger = null;
    [Header("Movement")]
    [SerializeField] FloatVariable _chuWalkLeftBorderStartOffset = null;
    [SerializeField] FloatVariable _chuWalkLeftBorderMaxOffset = null;
    [SerializeField] Transform _chuWalkLeftBorder = null;
    [Header("Camera")]
    [SerializeField] Transform _cameraYowiePoint = null;
    [SerializeField] Vector2 _cameraYowieInfluence = new Vector2(1f, 0f);
    [SerializeField] WunderCameraZone _stopZone = null;
    [SerializeField] FollowerTargetTransformModifier _followerModifier = null;
    [SerializeField] WunderCameraFloaterPreset _floaterPreset = null;
    [SerializeField] WunderCameraBoundsAsset _cameraBounds = null;
    [SerializeField] float _cameraBoundsTransitionDuration = 5.0f;
    [Header("Speakers")]
    [SerializeField] Transform _yowieSpeechBubble = null;
    [SerializeField] Speaker _yowieSpeaker = null;
    [Header("Dialogues")]
    [SerializeField] BaseDialogEventBindingList _eventBindings = null;
    [SerializeField] Dialogue _broWalkAwayDialogue = null;
    [SerializeField] Dialogue _seeTreesDialogue = null;
    [SerializeField] Dialogue _findingYowieDialogue = null;
    [SerializeField] Dialogue _foundYowieDialogue = null;
    [Header("Timings")]
    [SerializeField] float _chuFollowerRemoveDuration = 0.5f;
    [SerializeField] float _switchSceneDuration = 1f;

    private const float kFollowerTargetsRemovalDuration = 0.25f;

    private GameObject        _gameObject;
    private Transform         _transform;
    private Transform         _chuTransform;
    private DrumPresentation  _drumPresentation;
    private SWR_ObstacleGenerator _obstacleGenerator;
    private SWR_Manager       _manager;
    private WorldBuilder      _worldBuilder;
    private WunderCamera      _camera;
    private WunderCameraAnchors _cameraAnchors;
    private WunderCameraFollower _cameraFollower;
    private RaceDialoguePlayer   _dialoguePlayer;
    private RaceFailController   _failController;
    private BaseDriverCrashController _chuCrashController;
    private ChuDriverController   _chuDriver;
    private ChuDriveAnimationController _chuAnimationController;
    private ChuWalkManager  _chuWalk;
    private BroWalkAwayController _broWalkAwayController;
    /// <summary>
    /// This is the rightmost x the walk's left border has reached; it only grows.
    /// </summary>
    private float _prevChuWalkLeftBorderPosition;

    /// <summary>
    /// The same unsubscribes as Clear, so handlers don't stay attached to longer-lived objects
    /// after destruction.
    /// </summary>
    void OnDestroy()
    {
        UnsubscribeFailController();
        UnsubscribeCamera();
    }

    public void Init()
    {
        InitComponents();
        InitSpeakers();
        InitDrivers();
        InitDialoguePlayer();
        InitDialogueTrigger();
        InitZones();
        // The controller stays hidden until SpawnInternal activates it.
        _gameObject.SetActive(false);
    }

    public void Clear()
    {
        UnsubscribeFailController();
        UnsubscribeCamera();
        _gameObject.SetActive(false);
    }

    public void RunQuest()
    {
        PrepareSubscene();
        PrepareEvent();
        _stopZone.state = true;
        _dialogueTrigger.state = true;
        SubscribeCamera();
        SubscribeFailController();
    }

    public void RunPassBy()
    {
        PrepareSubscene();
    }

    private void RunQuestInternal()
    {
        PrepareReactions();
        PrepareCamera();
        RunWalkController();
    }

    private void InitComponents()
    {
        _manager = UnitySemiSingleton<BaseRaceManager>.I as SWR_Manager;
        // This throws when the race manager is not an SWR_Manager, so the controller only works in
        // that scene.
        ThrowIf.Object.IsNull(_manager, "This component must belong to '{0}' scene only", SceneName.SWR);
        _failController = _manager.failController;
        _worldBuilder = _manager.worldBuilder;
        _obstacleGenerator = _worldBuilder.obstacleGenerator as SWR_ObstacleGenerator;
        ThrowIf.Object.IsNull(_obstacleGenerator, "Obstacle generator must be of type '{0}'", typeof(SWR_ObstacleGenerator));
        _camera = _manager.camera;
        _cameraAnchors = _camera.anchors;
        _cameraFollower = _camera.follower;
        _gameObject = gameObject;
        _transform = transform;
    }

    private void InitSpeakers()
    {
        var speechBubbleRoot = _manager.speechBubbleRoot;
        // The speech bubble moves under the manager's bubble root while keeping its local values,
        // and its scale is forced to one.
        _yowieSpeechBubble.SetParent(speechBubbleRoot, false);
        _yowieSpeechBubble.localScale = Vector3.one;
        _yowieSpeechBubble.gameObject.SetActive(true);
    }

    private void InitDialoguePlayer()
    {
        _dialoguePlayer = _manager.dialoguePlayer;
        _dialoguePlayer.BindEvents(_eventBindings);
        _dialoguePlayer.AddSpeaker(_yowieSpeaker);
    }

    private void InitDialogueTrigger()
    {
        _dialogueTrigger.Init(OnApproachYowieTrigger);
        _dialogueTrigger.state = false;
    }

    private void InitDrivers()
    {
        var vehicle = _manager.vehicle;
        _chuDriver = vehicle.chuDriver;
        _chuTransform = _chuDriver.transform;
        _chuAnimationController = _chuDriver.animationController;
        _chuCrashController = _chuDriver.crashController;
        _chuWalk = _chuDriver.walk;
        _broWalkAwayController = vehicle.broDriver.walkAwayController;
    }

    private void InitZones()
    {
        _stopZone.state = false;
    }

    private void PrepareSubscene()
    {
        var chuSlideData = _chuCrashController.slideData;
        var rightBorder = _cameraAnchors[WunderCamera.Anchor.Right].x;
        // Example: slide stop at 40, right edge at 35, offset 2 gives a moment of 42. If the
        // previous obstacle ends at 41.5, then 41.5 + 1 = 42.5 wins, so no overlap occurs.
        var moment = chuSlideData.isValid ? Mathf.Max(chuSlideData.stopMoment, rightBorder) : rightBorder;
        moment += _subsceneOffset;
        var prevObstacle = _obstacleGenerator.prevSpawnedObstacle;
        if (prevObstacle != null)
        {
            var prevObstacleEnd = prevObstacle.transform.position.x + prevObstacle.length;
            moment = Mathf.Max(moment, prevObstacleEnd + _prevObstacleOffset);
        }
        PrepareSurface(moment);
        // The surface is rebuilt first so that SpawnInternal samples the path with the predefined
        // segment already applied.
        SpawnInternal(moment);
    }

    private void PrepareEvent()
    {
        var rightBorder = _cameraAnchors[WunderCamera.Anchor.Right].x;

        PreparePowerups(rightBorder);
        PrepareEnvironment(rightBorder);
    }

    private void PrepareEnvironment(float moment)
    {
        HideableHelper<IHideableEnvironmentItem>.Hide(moment);
        _manager.SetEnvironmentState(false);
    }

    private void PreparePowerups(float moment)
    {
        _worldBuilder.powerupGenerator.enabled = false;
        // Only powerups after the current right camera edge are hidden, so ones already on screen
        // stay.
        BasePowerup.HideAllAfter(moment);
    }

    private void PrepareReactions()
    {
        var reactionController = _manager.reactionController;
        if (reactionController != null)
            reactionController.enabled = false;
    }

    private void PrepareCamera()
    {
        var floater = _camera.floater;
        if (floater)
        {
            floater.ApplyPreset(_floaterPreset);
            floater.Run(1f);
        }
        // Existing follower targets are cleared quickly before the bounds morph to the quest
        // bounds.
        _cameraFollower.RemoveAllTargets(kFollowerTargetsRemovalDuration);
        WunderCameraHelper.DoMorphBounds(_camera, _cameraBounds.bounds, _cameraBoundsTransitionDuration);
    }

    private Vector2 PrepareSurface(float moment)
    {
        var point = new Vector2(moment, 0f);
        var surfaceGenerator = _worldBuilder.surfaceGenerator;
        var surfacePathGenerator = _worldBuilder.surfacePathGenerator;
        surfacePathGenerator.SampleOnce(ref point);
        surfacePathGenerator.Apply(_segmentGenerator, point);
        surfaceGenerator.Rebuild(moment);
        return point;
    }

    private void SpawnInternal(float moment)
    {
        var point = new Vector2(moment, 0f);
        // The position changes only if deep sampling succeeds; otherwise the object keeps its
        // previous position.
        if (_worldBuilder.surfacePathGenerator.SampleDeep(ref point, true))
            _transform.position = point;
        _gameObject.SetActive(true);
    }

    private void UnlockChuWalk()
    {
        var leftBorderPosition = _chuDriver.transform.position;
        // The start offset is added only when the variable converts to true.
        if ((bool)_chuWalkLeftBorderStartOffset)
            leftBorderPosition.x += _chuWalkLeftBorderStartOffset;
        _chuWalkLeftBorder.position = leftBorderPosition;
        // This seeds the only-grow maximum that MoveChuWalkLeftBorder keeps.
        _prevChuWalkLeftBorderPosition = leftBorderPosition.x;
        _chuWalk.leftBorder = _chuWalkLeftBorder;
        _chuWalk.Unlock();
    }

    private IEnumerator ChuFindGirlfriendCoroutine()
    {
        _chuWalk.Lock();
        var target = _followerModifier.followerTarget;
        // The Unity null check skips removal when the modifier has no target.
        if (target)
            _cameraFollower.RemoveTarget(target, _chuFollowerRemoveDuration);
        _cameraFollower.AddTarget(_cameraYowiePoint, _cameraYowieInfluence);
        _dialoguePlayer.Play(_foundYowieDialogue);
        // The yowie is disturbed only after the found dialogue finishes.
        yield return _dialoguePlayer.wait;
        _yowie.Disturb();
        yield return new WaitForSeconds(_switchSceneDuration);
        SwitchScene(true, RaceSceneSwitcher.Destination.Current);
    }

    private IEnumerator ChuSeeRareTreesCoroutine()
    {
        _chuDriver.Standup();
        // This polls each frame until the stand-up animation reports standing.
        while (!_chuAnimationController.isStanding)
            yield return null;
        _cameraFollower.AddTarget(_chuTransform);
        _broWalkAwayController.Run(_broWalkAwayDialogue);
        yield return _broWalkAwayController.wait;
        // The trees dialogue starts only after both Bro's walk-away and any dialogue already
        // playing have finished.
        yield return _dialoguePlayer.wait;
        _dialoguePlayer.Play(_seeTreesDialogue);
        yield return _dialoguePlayer.wait;
        UnlockChuWalk();
    }

    private IEnumerator MoveChuWalkLeftBorder()
    {
        while (true)
        {
            var chupos = _chuTransform.position;
            // Example: previous border 10, Chu at 12, offset -3 gives max(10, 9) = 10. With Chu at
            // 15 it becomes 12. The border never moves left, and its y and z are set to 0.
            _prevChuWalkLeftBorderPosition = Mathf.Max(_prevChuWalkLeftBorderPosition, chupos.x + _chuWalkLeftBorderMaxOffset);
            _chuWalkLeftBorder.position = new Vector3(_prevChuWalkLeftBorderPosition, 0f, 0f);
            yield return null;
        }
    }

    private void RunWalkController()
    {   
        StartCoroutine(ChuSeeRareTreesCoroutine());
        // Both coroutines run side by side; the border loop never ends on its own.
        StartCoroutine(MoveChuWalkLeftBorder());
    }

    private void SwitchScene(bool withEclipse, RaceSceneSwitcher.Destination destination)
    {
        var switcher = _manager.switcher;
        // The switcher is enabled before Switch is called.
        switcher.enabled = true;
        switcher.Switch(destination, withEclipse);
    }

    private void OnApproachYowieTrigger()
    {
        // Any current dialogue is stopped so the finding dialogue starts at once.
        if (_dialoguePlayer.isPlaying)
            _dialoguePlayer.Stop();
        _dialoguePlayer.Play(_findingYowieDialogue);
    }

    private void OnEnterStopZone(WunderCamera camera)
    {
        // Unsubscribing and disarming first makes this sequence start only once.
        UnsubscribeCamera();
        _stopZone.state = false;
        StartCoroutine(ChuFindGirlfriendCoroutine());
    }

    private void OnFailRun(FailType type)
    {
        // Only the Deafult fail type starts the quest; other types leave the fail controller
        // enabled and do nothing.
        if (type == FailType.Deafult)
        {
            _failController.enabled = false;
            RunQuestInternal();
        }
    }

    private void SubscribeFailController()
    {
        _failController.onRun += OnFailRun;
    }

    private void UnsubscribeFailController()
    {
        // The handler is removed only while the race manager singleton still exists and the fail
        // controller was cached.
        if (!UnityAutoSingleton<BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed && _failController != null)
            _failController.onRun -= OnFailRun;
    }

    private void SubscribeCamera()
    {
        _stopZone.onEnter += OnEnterStopZone;
    }

    private void UnsubscribeCamera()
    {
        _stopZone.onEnter -= OnEnterStopZone;
    }
}
}
