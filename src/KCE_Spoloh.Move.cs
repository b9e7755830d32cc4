using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// The flight of KCE_Spoloh: a move at its constant speed to a world point.
/// </summary>
public partial class KCE_Spoloh
{
    /// <summary>
    /// The move running before is killed first, so two moves never pull the creature at once. The
    /// duration is distance over speed: 3 units at speed 1.5 take 2 seconds.
    /// </summary>
    private Tween MoveToPos(Vector3 targetPos, TweenCallback onComplete, Ease ease)
    {
        _moveTween.KillSafe(false);

        float duration = Vector3.Distance(targetPos, _spolohTransform.position) / _speed;

        return _spolohTransform
            .DOMove(targetPos, duration)
            .SetEase(ease)
            .OnComplete(onComplete);
    }
}
