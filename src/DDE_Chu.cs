/*
 * Drives the Chu character through the scene: it makes Chu appear and fall in, walks it between an
 * appear point, a chair point and a search point, and reacts to dialogue skips, checkpoints,
 * choice-popup answers, screen-eclipse fades, found or used keys and leaving the challenge. Init
 * must run first. It binds the dialogue callbacks, subscribes to static and manager events, and
 * hands this object to the animation event handler, which calls back into ReceiveAnimEvent.
 * _currentPoint records where Chu last arrived and decides what each dialogue skip or choice does
 * next. Arrival at the search point is reported to DDE_Manager through RaiseSearchStateEvent and
 * RaiseSceneEvent.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;
using System;

public class DDE_Chu : REV_BaseChuManager
{
    /// <summary>
    /// Hashed once, so SetTrigger in Appear takes the int instead of hashing the parameter name on
    /// each call.
    /// </summary>
    private static readonly int kFlyTriggerHash = Animator.StringToHash("IsFalling");

    [Header("Points")]
    [SerializeField]
    private Transform _chuAppearPoint;
    [SerializeField]
    private Transform _chuChairPoint;
    [SerializeField]
    private Transform _chuSearchPoint;
    [SerializeField]
    private REV_ChuChekPointHunter _checkPointHunter;
    [SerializeField]
    private DDE_ChuSoundsPlayer _soundsPlayer;
    [SerializeField]
    private DDE_ChuAnimationEventHandler _animEventHandler;

    [Header("DialogueAwaits")]
    [SerializeField]
    private PhraseAwaitTrigger _walkAwait;


    /// <summary>
    /// Last point Chu arrived at. It starts as Room, the enum's first member and default value,
    /// until a finished move, a blink, the Search scene state or leaving the challenge sets it.
    /// </summary>
    private ChuPoint _currentPoint;

    /// <summary>
    /// Kept so OnChallengeLeft can kill a walk still in progress before snapping Chu to the search
    /// point.
    /// </summary>
    private Tween _moveTween;

    /// <summary>
    /// Keys Chu holds right now. Found keys are added and used keys removed, so a key found twice
    /// is stored once, and removing a key that is not held changes nothing.
    /// </summary>
    private readonly HashSet<DDE_KeyType> _keys = new HashSet<DDE_KeyType>();

    private WunderCamera _camera;

    /// <summary>
    /// Hides MonoBehaviour.transform, so code holding a DDE_Chu reference gets the character body's
    /// transform. References typed as a base class or Component still get this object's own
    /// transform.
    /// </summary>
    public new Transform transform
    {
        get
        {
            return _chuTransform;
        }
    }

    #region public methods
    /// <summary>
    /// Must run once before the scene plays, because each call adds every event handler again.
    /// </summary>
    public void Init()
    {
        BindConversationEvents();

        Subscribe();
        _animEventHandler.Init(this);
    }
    #endregion

    #region monoBehaviour's methods
    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    #region appearance logic
    /// <summary>
    /// Hides the body at once and shows it one second later through Appear, so the fall starts
    /// after a short delay.
    /// </summary>
    private void PreAppear()
    {
        float delay = 1f;
        _chuTransform.gameObject.SetActive(false);
        CoroutineUtility.Invoke(this, Appear, delay, false);
    }

    /// <summary>
    /// Places Chu at the appear point's local position, starts the falling animation and locks
    /// walking. In this class, walking is unlocked again in OnSkipChuFallsPhrases.
    /// </summary>
    private void Appear()
    {
        _chuTransform.gameObject.SetActive(true);
        _chuTransform.localPosition = _chuAppearPoint.localPosition;

        _animator.SetTrigger(kFlyTriggerHash);
        _walkManager.Lock();
    }
    #endregion

    #region dialogue's logic
    private void BindConversationEvents()
    {
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.SkipChuFallsPhrases, OnSkipChuFallsPhrases);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.SkipChuStuckPhrase, OnSkipStuckPhrase);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.SkipChuFindRocketPhrases, OnSkipChuFindRocketPhrases);
    }
    #endregion

    #region subscription logic
    private void Subscribe()
    {
        REV_ChuChekPointHunter.onCheckPointReached += OnReachedCheckPoint;
        DDE_ChoicePopup.choisePopupAnswered += OnChoicePopupAnswered;
        DDE_KeyContainedObject.onKeyFound += OnKeyFinded;
        DDE_LockedObject.keyUsed += OnKeyUsed;
        DDE_ScreenEclipse.eclipseFaded += OnEclipseFaded;

        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
    }

    /// <summary>
    /// The static events are always removed. The manager's event is removed only while DDE_Manager
    /// still exists, so DDE_Manager.I is not touched after the manager is destroyed.
    /// </summary>
    private void Unsubscribe()
    {
        REV_ChuChekPointHunter.onCheckPointReached -= OnReachedCheckPoint;
        DDE_ChoicePopup.choisePopupAnswered -= OnChoicePopupAnswered;
        DDE_KeyContainedObject.onKeyFound -= OnKeyFinded;
        DDE_LockedObject.keyUsed -= OnKeyUsed;
        DDE_ScreenEclipse.eclipseFaded -= OnEclipseFaded;

        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
        }
    }
    #endregion

    #region external event handlers
    /// <summary>
    /// Skipping the rocket phrases sends Chu back to the appear point, which serves as the exit.
    /// </summary>
    private void OnSkipChuFindRocketPhrases()
    {
        MoveToExitPoint();
    }

    private void OnKeyUsed(DDE_KeyType keyType)
    {
        _keys.Remove(keyType);
    }

    private void OnKeyFinded(DDE_KeyType keyType)
    {
        _keys.Add(keyType);
    }
    #endregion

    #region key logic
    public bool HasAnyKey()
    {
        return _keys.Count > 0;
    }

    public bool HasKey(DDE_KeyType keyType)
    {
        return _keys.Contains(keyType);
    }
    #endregion

    #region check point's logic
    /// <summary>
    /// Both handled checkpoints release the walk await, and the mummy one also locks walking and
    /// calls Look. Checkpoints with any other name are ignored.
    /// </summary>
    private void OnReachedCheckPoint(REV_ChuCheckPoint checkPoint)
    {
        switch (checkPoint.name)
        {
            case REV_ChuCheckPointName.DDE_Books:
                _walkAwait.MarkAsReady();
                break;
            case REV_ChuCheckPointName.DDE_MummyDialogue:
                _walkAwait.MarkAsReady();
                _walkManager.Lock();
                Look();
                break;
        }
    }
    #endregion

    #region eclipse logic
    /// <summary>
    /// Routes by fade direction and TV duration. A fade-in with Default calls Turn, a fade-in with
    /// Short blinks to the search point, and a fade-out with Short starts searching; every other
    /// combination does nothing.
    /// </summary>
    private void OnEclipseFaded(DDE_ScreenEclipse.Mode eclipseMode, DDE_TV.Duration tvMode)
    {
        switch (eclipseMode)
        {
            case DDE_ScreenEclipse.Mode.In:
                OnEclipseFadedIn(tvMode);
                break;
            case DDE_ScreenEclipse.Mode.Out:
                OnEclipseFadedOut(tvMode);
                break;
        }
    }

    private void OnEclipseFadedIn(DDE_TV.Duration tvMode)
    {
        switch (tvMode)
        {
            case DDE_TV.Duration.Default:
                Turn();
                break;
            case DDE_TV.Duration.Short:
                BlinkToSearchPointFromChair();
                break;
        }
    }

    private void OnEclipseFadedOut(DDE_TV.Duration tvMode)
    {
        if (tvMode == DDE_TV.Duration.Short)
        {
            SearchObjects();
        }
    }

    /// <summary>
    /// Jumps to the search point's world x without a tween while the screen is covered, so
    /// _moveTween is left alone. The move methods use local x instead.
    /// </summary>
    private void BlinkToSearchPointFromChair()
    {
        _currentPoint = ChuPoint.Search;
        _chuTransform.ReplaceX(_chuSearchPoint.position.x);
        IdleMain();
    }
    #endregion

    #region dialogue callbacks
    /// <summary>
    /// Public and bound as a dialogue callback. It frees the walking that Appear locked and asks
    /// the camera to follow Chu.
    /// </summary>
    public void OnSkipChuFallsPhrases()
    {
        _walkManager.Unlock();
        DDE_Manager.I.cameraController.AddChuFollow();
    }
    #endregion

    #region choice popup's logic
    /// <summary>
    /// Declining the cut game skips the chair and starts searching where Chu stands. The three
    /// accept answers share one path, and any other answer is ignored.
    /// </summary>
    private void OnChoicePopupAnswered(DDE_ChoiseAnswer choise)
    {
        switch (choise)
        {
            case DDE_ChoiseAnswer.DeclineGameCut:
                SearchObjects();
                break;
            case DDE_ChoiseAnswer.AcceptGame:
            case DDE_ChoiseAnswer.AcceptTv:
            case DDE_ChoiseAnswer.AcceptGameCut:
                OnAcceptMummyProposal();
                break;
        }
    }
    #endregion

    #region mover logic
    /// <summary>
    /// _currentPoint changes only inside the callback passed to MoveLocalX, so during the walk it
    /// still holds the starting point.
    /// </summary>
    private void MoveToChairsPoint()
    {
        Action onComplete = () =>
        {
            _currentPoint = ChuPoint.Sit;
            Sit();
        };

        _moveTween = MoveLocalX(_chuChairPoint.localPosition.x, onComplete);
    }

    /// <summary>
    /// Flip is called once before the walk and once in the callback, so the two calls pair up. The
    /// callback marks Search and starts searching.
    /// </summary>
    private void MoveToSearchPoint()
    {
        Flip();

        Action onComplete = () =>
        {
            _currentPoint = ChuPoint.Search;
            SearchObjects();

            Flip();
        };

        _moveTween = MoveLocalX(_chuSearchPoint.localPosition.x, onComplete);
    }

    /// <summary>
    /// Walks to the appear point, used here as the exit. The callback flips back, reports
    /// ChuReachedExitPoint, releases the walk await and calls Look; _currentPoint is not changed.
    /// </summary>
    private void MoveToExitPoint()
    {
        Flip();

        Action onComplete = () =>
        {
            Flip();

            DDE_Manager.I.RaiseSceneEvent(DDE_SceneEvent.ChuReachedExitPoint);
            _walkAwait.MarkAsReady();
            Look();
        };

        _moveTween = MoveLocalX(_chuAppearPoint.localPosition.x, onComplete);
    }
    #endregion

    #region dialogue's event handlers
    /// <summary>
    /// Example: answering AcceptTv at Room or Search walks Chu to the chair, and the TV request
    /// comes later from the SatDownOnChair animation event. If Chu already sits, Idle runs and the
    /// TV request is raised at once.
    /// </summary>
    private void OnAcceptMummyProposal()
    {
        switch (_currentPoint)
        {
            case ChuPoint.Room:
            case ChuPoint.Search:
                MoveToChairsPoint();
                break;
            case ChuPoint.Sit:
                Idle();
                RequestTvInteraction();
                break;
        }
    }

    /// <summary>
    /// From the chair, no move starts here: MoveToSearchPoint is reached from the GotUpFromChair
    /// animation event instead. At the search point, searching simply starts again.
    /// </summary>
    private void OnSkipStuckPhrase()
    {
        switch (_currentPoint)
        {
            case ChuPoint.Room:
                MoveToSearchPoint();
                break;
            case ChuPoint.Sit:
                SetWalkAnimState(true);
                break;
            case ChuPoint.Search:
                SearchObjects();
                break;
        }
    }
    #endregion

    #region scene state handlers
    /// <summary>
    /// Called by DDE_Manager with the saved state. Usual plays the delayed fall. Search skips the
    /// intro: Chu is placed at the search point's world position with walking locked, checkpoints
    /// disabled and the search state raised. Other states do nothing, not even Init.
    /// </summary>
    public void UpdateChuToSceneState(DDE_SceneState state)
    {
        switch (state)
        {
            case DDE_SceneState.Usual:
                Init();
                PreAppear();
                break;
            case DDE_SceneState.Search:
                Init();
                _chuTransform.position = _chuSearchPoint.position;
                _walkManager.Lock();

                _currentPoint = ChuPoint.Search;
                _checkPointHunter.DisableAllCheckPoints();

                DDE_Manager.I.RaiseSearchStateEvent(true);
                CoroutineUtility.InvokeFrameEnd(this, DDE_Manager.I.cameraController.AddChuFollow);
                break;
        }
    }
    #endregion

    #region challenge state logic
    /// <summary>
    /// Raising ChuReachedSearchPoint makes DDE_Manager switch the challenge state to Play.
    /// </summary>
    private void SearchObjects()
    {
        DDE_Manager.I.RaiseSearchStateEvent(true);
        DDE_Manager.I.RaiseSceneEvent(DDE_SceneEvent.ChuReachedSearchPoint);
    }

    /// <summary>
    /// Kills any running walk first so it cannot keep moving Chu away from the search point it is
    /// snapped to. Walking is then locked and the walk animation turned off.
    /// </summary>
    private void OnChallengeLeft()
    {
        _moveTween.KillSafe();

        _walkManager.Lock();
        _currentPoint = ChuPoint.Search;
        _chuTransform.position = _chuSearchPoint.position;
        SetWalkAnimState(false);
        LookMain();
    }
    #endregion

    #region anim events handling
    /// <summary>
    /// Reached from DDE_ChuAnimationEventHandler. Sitting down plays the chair sound and requests
    /// the TV, getting up from the chair starts the walk to the search point, and getting up from
    /// the floor reports ChuAppeared. The remaining events only play sounds.
    /// </summary>
    public void ReceiveAnimEvent(DDE_ChuAnimationEventHandler.Event animEvent)
    {
        switch (animEvent)
        {
            case DDE_ChuAnimationEventHandler.Event.SatDownOnChair:
                _soundsPlayer.PlayChairSound();
                RequestTvInteraction();
                break;
            case DDE_ChuAnimationEventHandler.Event.GotUpFromChair:
                MoveToSearchPoint();
                break;
            case DDE_ChuAnimationEventHandler.Event.GotUpFromFloor:
                DDE_Manager.I.RaiseSceneEvent(DDE_SceneEvent.ChuAppeared);
                break;
            case DDE_ChuAnimationEventHandler.Event.ShakeOffStarted:
                _soundsPlayer.PlayShakeOffSound();
                break;
            case DDE_ChuAnimationEventHandler.Event.Fall:
                _soundsPlayer.PlayFallingSound();
                break;
            case DDE_ChuAnimationEventHandler.Event.ChairStandSound:
                _soundsPlayer.PlayChairSound();
                break;
        }
    }

    private void RequestTvInteraction()
    {
        DDE_Manager.I.RaiseSceneEvent(DDE_SceneEvent.ChuRequestedTvInteraction);
    }
    #endregion

    private enum ChuState
    {
        ScriptWalk,
        ControlableWalk,
        Sit,
        Look
    }

    /// <summary>
    /// Where Chu stands. It is Room until Chu reaches the chair or the search point.
    /// </summary>
    private enum ChuPoint
    {
        Room,
        Sit,
        Search
    }
}
