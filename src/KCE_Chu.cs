/*
 * Drives the chu through the opening of the challenge. KCE_Manager calls Init during its own
 * Awake. Init stores the manager, binds the SkipArrivePhrase dialogue event, and places the chu at
 * the appear point with walking locked while a timed look-and-turn animation runs. It then
 * subscribes to the scene and checkpoint events. ChuAppeared unlocks walking, and reaching
 * KCE_Arrive locks it again. When the skip phrase fires, the chu moves linearly to the play point.
 * When that move ends, the chu turns left and marks the walk await as ready.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using DALRITRO.Utilities;

public class KCE_Chu : REV_BaseChuManager
{
    // - FIELDS - - - - - - - - - - - - - -

    // Serialized

    [SerializeField] private PhraseAwaitTrigger _walkAwait = null;
    [SerializeField] private Transform _appearPoint = null;
    [SerializeField] private Transform _playPoint = null;

    // Private

    private KCE_Manager _manager = null;


    // - UNITY EVENTS - - - - - - - - - - - - - -

    private void OnDestroy()
    {
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Init
    public void Init(KCE_Manager manager)
    {
        // The manager must be stored first, because BindDialogueEvents and Subcribe both use it.
        _manager = manager;

        BindDialogueEvents();

        Appear();
        Subcribe();
    }

    // Appear
    private void Appear()
    {
        _walkManager.Init();
        // Walking stays locked until the manager raises ChuAppeared, so the player cannot move the
        // chu during the appear animation.
        _walkManager.Lock();

        _chuTransform.ReplaceX(_appearPoint.position.x);

        AppearAnims();
    }

    // Dialogues
    private void BindDialogueEvents()
    {
        _manager.BindDialogueEvent(KCE_DialogueEventName.SkipArrivePhrase, OnSkipArrivePhrase);
    }

    // Listeners
    private void OnSkipArrivePhrase()
    {
        MoveToGamePos();
    }

    // Animations
    private void AppearAnims()
    {
        StartCoroutine(AppearAnimationsCoroutine());
    }

    private IEnumerator AppearAnimationsCoroutine()
    {
        // Each wait object is reused across its yields. The whole sequence takes 1 + 1 + 1.5 + 1.5
        // = 5 seconds.
        var shortAnimChangeInterval = new WaitForSeconds(1f);
        var longAnimChangeInterval = new WaitForSeconds(1.5f);

        yield return shortAnimChangeInterval;

        TurnAround();

        yield return shortAnimChangeInterval;

        Idle();
        Look();

        yield return longAnimChangeInterval;

        Idle();
        Turn();

        yield return longAnimChangeInterval;

        Idle();
        Look();
    }


    // Subscribe/Unsubscribe
    private void Subcribe()
    {
        REV_ChuChekPointHunter.onCheckPointReached += OnReachedCheckPoint;
        _manager.sceneLineEvent += OnSceneLineEventRaised;
    }

    private void Unsubscribe()
    {
        REV_ChuChekPointHunter.onCheckPointReached -= OnReachedCheckPoint;

        // _manager stays null if Init never ran, so the scene event is only unsubscribed when a
        // manager was stored.
        if (_manager != null)
        {
            _manager.sceneLineEvent -= OnSceneLineEventRaised;
        }
    }

    // Events
    // - Check Points - -
    // Listeners
    private void OnReachedCheckPoint(REV_ChuCheckPoint checkPoint)
    {
        var name = checkPoint.name;

        if (name == REV_ChuCheckPointName.KCE_Arrive)
        {
            // The chu stops and looks at the arrival point while the camera tweens back to its
            // game position.
            _walkManager.Lock();
            Look();
        }
    }

    // - Scene Events - -
    // Listeners
    private void OnSceneLineEventRaised(KCE_SceneLineEvent sceneEvent)
    {
        if (sceneEvent == KCE_SceneLineEvent.ChuAppeared)
        {
            _walkManager.Unlock();
            Idle();
        }
    }

    // - Tweens - - -
    // Game
    private void MoveToGamePos()
    {
        // The move is linear, and its completion callback turns the chu and releases the walk
        // await.
        MoveLocalX(_playPoint.position.x, OnMoveToGamePosComplete, ease: Ease.Linear);
    }


    // - Events - - -
    private void OnMoveToGamePosComplete()
    {
        TurnAroundLeft();
        // Marking the await as ready is the last step of the arrival, and it happens only after
        // the move to the play point has finished.
        _walkAwait.MarkAsReady();
    }
}
