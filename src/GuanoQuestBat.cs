/*
 * Controls one bat. Spawn places it and shows it asleep, WakeUp switches it to watching after
 * batWakeUpDelay, Fly tweens it to the preset fly point, and Restore undoes all of this and hides
 * it. Init must run first, since every method uses the cached transform or game object.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GuanoQuestBat : MonoBehaviour
{
    private static readonly int kWatchTriggerHash        = Animator.StringToHash("IsWatching");
    private static readonly int kFlyTriggerHash          = Animator.StringToHash("IsFlying");
    private static readonly int kSleepTriggerHash        = Animator.StringToHash("IsSleeping");
    private static readonly int kDefaultEmptyStateHash   = Animator.StringToHash("DefaultEmptyState");

    // @formatter:off
    [SerializeField] private Animator            _animator;
    [SerializeField] private GuanoQuestPreset    _preset;
    // @formatter:on
    
    private Transform _transform;
    private GameObject _gameObject;

    private Tween _flyTween;
    
    public void Init()
    {
        _transform  = transform;
        _gameObject = gameObject;
    }

    public void Enable(bool isEnabled)
    {
        _gameObject.SetActive(isEnabled);
    }
    
    public void Spawn(Vector3 pos)
    {
        _transform.localPosition = pos;
        Enable(true);
        PlaySleepAnimation();
    }

    public void WakeUp()
    {
        this.Invoke(PlayWakeUpAnimation, _preset.batWakeUpDelay, false);
    }
    
    public void Fly()
    {
        var targetPoint = _preset.flyPoint;
        // Flight time comes from distance over speed, so every bat moves at batSpeed: 6 units at
        // speed 3 takes 2 seconds, after flyDelay.
        var time        = Vector2.Distance(_transform.localPosition, targetPoint) / _preset.batSpeed;
        // The fly animation trigger is set in OnStart, once the delay has passed, not when Fly is
        // called.
        _flyTween = _transform.DOLocalMove(targetPoint, time)
                              .SetEase(_preset.flyCurve)
                              .SetDelay(_preset.flyDelay)
                              .OnStart(PlayFlyAnimation);
    }

    public void Restore()
    {
        _flyTween.KillSafe();
        _transform.ResetLocal();
        _animator.PlayDefaults(kDefaultEmptyStateHash);
        Enable(false);
    }

    private void PlayFlyAnimation()   => _animator.SetTrigger(kFlyTriggerHash);
    private void PlaySleepAnimation() => _animator.SetTrigger(kSleepTriggerHash);
    private void PlayWakeUpAnimation() => _animator.SetTrigger(kWatchTriggerHash);
}
