/*
 * Drives the character's scripted walks in the landing scene. Each walk sets the walking animator
 * flag and tweens only the root's local x to a target point at the constant _walkSpeed. On
 * completion it clears the flag and signals the next step: Arrive raises onArrivalWalkEnd,
 * WalkToSpoloh marks _walkAwait ready, and WalkToTomb only stops. WaitForCarRestore calls Replace
 * and Idle at the car restore point instead of walking. The speech bubble arrow can be raised for
 * when the chameleon sits on the head.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Assertions;
using DALRITRO.Utilities;
using DG.Tweening;

namespace DALRITRO.Landings {
public class DDL_ChuManager : LND_ChuManager {
    [Header("DDL")]
    [SerializeField]
    private float _speechBubbleUpY = .3f;
    [SerializeField]
    private FloatVariable _idleToWalkDelay;
    [SerializeField]
    private PhraseAwait _walkAwait;
    [SerializeField]
    private Transform _arriveStartPoint;
    [SerializeField]
    private Transform _arriveEndPoint;
    [SerializeField]
    private Transform _carRestorePoint;
    [SerializeField]
    private Transform _spolohPoint;
    [SerializeField]
    private Transform _tombPoint;
    [SerializeField]
    private SpeechBubbleArrow _speechBubbleDownArrow;

    public event Action onArrivalWalkEnd;

    public void Arrive() {
        Replace(_arriveStartPoint);
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,true);
        var startX = _movableRoot.localPosition.x;
        var endX = _arriveEndPoint.localPosition.x;
        var delta = Mathf.Abs(endX - startX);
        // Duration is distance over speed, so the pace is fixed: going from x 1 to x 4 at speed
        // 1.5 takes 2 seconds.
        var duration = delta / _walkSpeed;
        _movableRoot
            .DOLocalMoveX(endX,duration)
            .SetEase(Ease.Linear)
            .OnComplete(OnArriveWalkComplete);
    }

    private void OnArriveWalkComplete() {
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,false);
        _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
        onArrivalWalkEnd.InvokeSafe();
    }

    public void WaitForCarRestore() {
        Replace(_carRestorePoint);
        Idle();
    }

    public void WalkToSpoloh() {
        StartCoroutine(WalkToSpolohCoroutine());
    }

    private IEnumerator WalkToSpolohCoroutine() {
        // Flips and idles first, then waits _idleToWalkDelay before the walk begins; the coroutine
        // ends early if the object is disabled during the wait.
        Flip();
        _animator.SetTrigger(LND_ChuAnimatorHash.IsIdlingMainTrigger);
        yield return new WaitForSeconds(_idleToWalkDelay);
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,true);
        var startX = _movableRoot.localPosition.x;
        var endX = _spolohPoint.localPosition.x;
        var delta = Mathf.Abs(endX - startX);
        var duration = delta / _walkSpeed;
        _movableRoot
            .DOLocalMoveX(endX,duration)
            .SetEase(Ease.Linear)
            .OnComplete(OnWalkToSpolohComplete);
    }

    private void OnWalkToSpolohComplete() {
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,false);
        _animator.SetTrigger(LND_ChuAnimatorHash.IsLookingIdleMainTrigger);
        // Signals _walkAwait only once the character has arrived.
        _walkAwait.MarkAsReady();
    }

    public void WalkToTomb() {
        // Walks from wherever the root is now, with no reposition or flip first.
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,true);
        var startX = _movableRoot.localPosition.x;
        var endX = _tombPoint.localPosition.x;
        var delta = Mathf.Abs(endX - startX);
        var duration = delta / _walkSpeed;
        _movableRoot
            .DOLocalMoveX(endX,duration)
            .SetEase(Ease.Linear)
            .OnComplete(OnWalkToTombComplete);
    }

    private void OnWalkToTombComplete() {
        _animator.SetBool(LND_ChuAnimatorHash.IsWalkingBool,false);
    }

    public void SetSpeechBubblePositionWhenChameleonOnHead() {
        // Changes only the y offset of the down arrow, and nothing here restores the old value.
        _speechBubbleDownArrow.ownerOffset.y = _speechBubbleUpY;
    }
}}
