/*
 * A mushroom that sits below the surface when it is dry and rises to its sampled point when it
 * rains. The isRain setter starts the rise or sink tween. Only one move tween runs at a time, and
 * the collider is off while moving. The collider is turned on only after a rise completes, or at
 * spawn when it is already raining. Every collect also raises the static onCollect event, which is
 * shared by all rain mushrooms.
 */
using System;
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

public class RainMushroomController : BaseMushroomController<RainMushroomController>
{
    public static event Action onCollect;

    [SerializeField]
    protected RainMusroomPreset _preset;

    protected Tween _moveTween;
    protected bool _isRain;
    protected Vector2 _topPosition;
    protected Vector2 _bottomPosition;

    /// <summary>
    /// Each assignment restarts the tween, even if the value has not changed.
    /// </summary>
    public bool isRain
    {
        get => _isRain;
        set
        {
            _isRain = value;

            if (_isRain)
            {
                Appear();
            }
            else
            {
                Disappear();
            }
        }
    }

    private Vector2 spawnPosition => _isRain ? _topPosition : _bottomPosition;

    public override void OnPush()
    {
        base.OnPush();

        _moveTween.KillSafe();
    }

    /// <summary>
    /// heightBelow is negative by default, so the bottom sits below the point. For example, y 3
    /// with −0.21 gives 2.79.
    /// </summary>
    public override void Spawn(Vector2 point)
    {
        _topPosition = point;
        _bottomPosition = point;
        _bottomPosition.y += _preset.heightBelow;

        _transform.position = spawnPosition;

        if (isRain)
        {
            _collider.enabled = true;
        }
    }

    /// <summary>
    /// Killing the previous move tween lets a rise reverse a sink partway through. The random delay
    /// staggers mushrooms that react to the same rain change.
    /// </summary>
    public virtual void Appear()
    {
        if (isInPool)
        {
            return;
        }

        float duration = _preset.appearanceDuration;
        float delay = _preset.appearanceDelay;
        EaseCurve ease = _preset.appearanceEase;

        _moveTween.KillSafe();
        _moveTween = _transform
                     .DOLocalMove(_topPosition, duration)
                     .SetDelay(delay)
                     .SetEase(ease)
                     .OnComplete(OnAppearComplete);

        _collider.enabled = false;
    }

    public virtual void Disappear()
    {
        if (isInPool)
        {
            return;
        }

        float duration = _preset.disappearanceDuration;
        float delay = _preset.disappearanceDelay;
        EaseCurve ease = _preset.disappearanceEase;

        _moveTween.KillSafe();
        _moveTween = _transform
                     .DOLocalMove(_bottomPosition, duration)
                     .SetDelay(delay)
                     .SetEase(ease);

        _collider.enabled = false;

    }

    protected override void OnCollect()
    {
        base.OnCollect();
        onCollect.InvokeSafe();
    }

    /// <summary>
    /// A subclass that overrides this must call the base so the collider turns back on.
    /// </summary>
    protected virtual void OnAppearComplete()
    {
        _collider.enabled = true;
    }
}
