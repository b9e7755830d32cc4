/*
 * A rain mushroom that also flattens while hidden and returns to normal scale when it rises. It
 * spawns at full or squashed scale depending on the rain flag. Each scale tween starts from the
 * OnStart callback of the move tween, so it waits for the same random delay as the move.
 */
using DALRITRO.Utilities;
using DG.Tweening;
using UnityEngine;

public class SquashingRainMushroomController : RainMushroomController
{
    private static readonly Vector2 kNormalScale = Vector2.one;

    [SerializeField]
    private Transform _scaleTransform = default;

    [SerializeField]
    private MusroomSquashPreset _squashPreset = default;

    private Tween _squashXTween;
    private Tween _squashYTween;

    private Vector2 spawnScale => _isRain ? kNormalScale : _squashPreset.squashedScale;

    public override void Spawn(Vector2 point)
    {
        base.Spawn(point);
        _scaleTransform.localScale = spawnScale;
    }

    public override void OnPush()
    {
        base.OnPush();

        _squashXTween.KillSafe();
        _squashYTween.KillSafe();
    }

    /// <summary>
    /// The pool check is repeated here because, when pooled, the base returns without creating a
    /// tween, and OnStart would otherwise attach to whatever tween _moveTween still holds.
    /// </summary>
    public override void Appear()
    {
        if (isInPool)
        {
            return;
        }

        base.Appear();
        _moveTween.OnStart(AppearSquash);
    }

    public override void Disappear()
    {
        if (isInPool)
        {
            return;
        }

        base.Disappear();
        _moveTween.OnStart(DisappearSquash);
    }

    private void AppearSquash()
    {
        // The duration is drawn again here, so the scale tween may take a different time from the
        // move.
        float duration = _preset.appearanceDuration;
        EaseCurve ease = _squashPreset.squashAppearEase;
        Vector2 to = kNormalScale;

        Squash(to, ease, duration);
    }

    private void DisappearSquash()
    {
        float duration = _preset.disappearanceDuration;
        EaseCurve ease = _squashPreset.squashDisappearEase;
        Vector2 to = _squashPreset.squashedScale;

        Squash(to, ease, duration);
    }

    /// <summary>
    /// An axis already at its target is left untouched. For example, a full-scale mushroom rising
    /// to (1, 1) starts no tween at all.
    /// </summary>
    private void Squash(Vector2 targetScale, EaseCurve ease, float duration)
    {
        _squashXTween.KillSafe();
        _squashYTween.KillSafe();

        Vector2 currentScale = _scaleTransform.localScale;

        if (currentScale.x != targetScale.x)
        {
            _squashXTween = _scaleTransform
                .DOScaleX(targetScale.x, duration)
                .SetEase(ease);
        }

        if (currentScale.y != targetScale.y)
        {
            _squashYTween = _scaleTransform
                .DOScaleY(targetScale.y, duration)
                .SetEase(ease);
        }
    }
}
