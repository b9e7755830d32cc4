/*
 * Walks a character back and forth between a left point and a right point, then sends it off to a
 * leave point. Each leg is a linear x tween at 0.15 units per second, and a turn trigger fires
 * shortly before arrival. AnimEvent_WalkLeft and AnimEvent_WalkRight start the next leg when they
 * are invoked. Leave only sets a flag and a trigger, so the exit happens on the next right-hand
 * leg.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GFRE_DeermanController : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _leftPoint;
    [SerializeField] private Transform _rightPoint;
    [SerializeField] private Transform _leavePoint;
    [SerializeField] private ClueSpeechBubble _clue;

    private Tween _moveTween;

    private float _leftXPosition;
    private float _rightXPosition;
    private float _leaveXPosition;

    /// <summary>
    /// Set by Leave. It makes the next AnimEvent_WalkRight head to the leave point instead of the
    /// right point.
    /// </summary>
    private bool _isLeaving;

    private const float kWalkSpeed = 0.15f;

    private static readonly int kTurnLeftHash = Animator.StringToHash("TurnLeft");
    private static readonly int kTurnRightHash = Animator.StringToHash("TurnRight");
    private static readonly int kLeaveTriggerHash = Animator.StringToHash("Leave");
    private static readonly int kWalkTriggerHash = Animator.StringToHash("Walk");
    private static readonly int kStopTriggerHash = Animator.StringToHash("Stop");

    private void Awake()
    {
        _leftXPosition = _leftPoint.position.x;
        _rightXPosition = _rightPoint.position.x;
        _leaveXPosition = _leavePoint.position.x;

        _isLeaving = false;
    }

    public void Leave()
    {
        _isLeaving = true;
        _animator.SetTrigger(kLeaveTriggerHash);
    }

    public void WalkAround()
    {
        _animator.SetTrigger(kWalkTriggerHash);
        StartCoroutine(WalkLeft());
    }

    public void Stop()
    {
        _animator.SetTrigger(kStopTriggerHash);
        _moveTween.KillSafe();
    }

    private void AnimEvent_WalkRight()
    {
        if(_isLeaving)
        {
            // Working out the duration from the distance keeps the leaving speed equal to the
            // walking speed: 0.6 units takes 4 seconds.
            var walkDuration = Mathf.Abs(transform.position.x - _leaveXPosition) / kWalkSpeed;
            _moveTween.KillSafe();
            _moveTween = transform.DOMoveX(_leaveXPosition, walkDuration).OnComplete(
                () =>
                {
                    Stop();
                });
        }
        else
        {
            StartCoroutine(WalkRight());
        }
    }

    private void AnimEvent_WalkLeft()
    {
        StartCoroutine(WalkLeft());
    }

    private IEnumerator WalkRight()
    {
        return WalkTo(_rightXPosition, kTurnLeftHash);
    }

    private IEnumerator WalkLeft()
    {
        return WalkTo(_leftXPosition, kTurnRightHash);
    }

    private IEnumerator WalkTo(float position, int triggerId)
    {
        // The previous tween is killed first, so any older WalkTo coroutine finds its tween
        // inactive and skips its turn trigger.
        _moveTween.KillSafe();

        var walkDuration = Mathf.Abs(transform.position.x - position) / kWalkSpeed;
        _moveTween = transform.
            DOMoveX(position, walkDuration).
            SetEase(Ease.Linear);
        
        var tween = _moveTween;
        // Waits until one second before arrival. For example, a 0.9 unit leg takes 6 seconds, so
        // the turn fires at 5 seconds.
        yield return tween.WaitForPosition(walkDuration - 1f);

        // Stop, or a newer walk, killed this tween, so no turn is triggered.
        if (!tween.IsActive())
        {
            yield break;
        }

        _animator.SetTrigger(triggerId);
    }

    public void ShowClue()
    {
        // The handler removes itself, so each Show leads to one exit popup when the clue hides.
        _clue.onHide += OnClueSkipped;
        _clue.Show();
    }

    private void OnClueSkipped()
    {
        _clue.onHide -= OnClueSkipped;
        GFRE_Manager.I.ShowExitPopup();
    }
}
