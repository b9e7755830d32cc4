/*
 * Drives a mushroom's dance as two endless yoyo tweens, a jump on one transform and a squash on
 * another, using a preset and a strength factor. OnSpawn must run before Dance, because it fixes
 * the factor, the direction, the jump target and a single duration shared by both tweens. Stop
 * lets the squash finish its current loop through a coroutine on the owning MonoBehaviour, then
 * calls Kill. Kill clears the dancing flag so Dance can run again.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class MushroomDancer : System.IDisposable
{
    private static readonly Vector2 kDefaultScale2 = Vector2.one;
    private static readonly Vector3 kDefaultScale3 = Vector3.one;

    private MusroomDancePreset _preset;
    private MonoBehaviour _monoBehaviour;
    private Transform _positionTransform;
    private Transform _scaleTransform;

    private Vector2 _jumpPosition;
    private Coroutine _endingCoroutine;

    private Tween _squashTween;
    private Tween _jumpTween;
    private float _jumpDirection;
    private float _factor;
    private float _jumpDuration;
    private bool _isDancing;
    private bool _canJump;

    public Tween squashTween => _squashTween;

    public MushroomDancer(MonoBehaviour monoBehaviour, Transform positionTransform, Transform scaleTransform, MusroomDancePreset preset)
    {
        _monoBehaviour = monoBehaviour;
        _positionTransform = positionTransform;
        _scaleTransform = scaleTransform;
        _preset = preset;
    }

    public void Dispose()
    {
        Kill();
    }

    public void OnSpawn(Vector2 point, float factor)
    {
        _factor = factor;
        // The jump target is point.x + jump.x × direction × factor. For example, 10 + 0.2 × −1 ×
        // 0.5 gives 9.9. If the surface cannot be sampled there, the mushroom only squashes.
        _jumpDirection = RandomUtility.minusOneOrOne;

        float jumpX = point.x + (_preset.jump.x * _jumpDirection * _factor);
        _canJump = MushroomHelper.SampleSurface(jumpX, out _jumpPosition);

        // jumpDuration draws a new random value on each read, so it is read once here and shared
        // by both tweens to keep them in step.
        _jumpDuration = _preset.jumpDuration;
        _scaleTransform.localScale = kDefaultScale3;
    }

    public void Dance()
    {
        // A factor of zero or less turns dancing off completely.
        if (_factor <= 0f)
        {
            return;
        }

        // The guard stops a second call from stacking duplicate tweens.
        if (_isDancing)
        {
            return;
        }

        _isDancing = true;

        if (_canJump)
        {
            float y = _preset.jump.y * _factor;

            _jumpTween = _positionTransform
                         .DOJump(_jumpPosition, y, 1, _jumpDuration)
                         .SetEase(_preset.jumpEaseCurve)
                         .SetLoops(-1, LoopType.Yoyo);
        }

        // With factor 0.5 and a squash scale of (1.2, 0.8), the result is (1.1, 0.9). Converting
        // from Vector2 sets z to 0, so the next line restores it to 1.
        Vector3 squashScale = Vector2.Lerp(kDefaultScale2, _preset.squashScale, _factor);
        squashScale.z = 1f;

        _squashTween = _scaleTransform
            .DOScale(squashScale, _jumpDuration)
            .SetEase(_preset.squashEaseCurve)
            .SetLoops(-1, LoopType.Yoyo);
    }

    public void Kill()
    {
        _isDancing = false;

        _jumpTween.KillSafe();
        _squashTween.KillSafe();

        if (_monoBehaviour)
        {
            _monoBehaviour.StopCoroutineSafe(ref _endingCoroutine);
        }
    }

    /// <summary>
    /// _isDancing stays true until Kill runs at the end of the coroutine, so Dance calls made while
    /// the dance is winding down are ignored.
    /// </summary>
    public void Stop()
    {
        if (!_isDancing)
        {
            return;
        }

        _endingCoroutine = _monoBehaviour.StartCoroutine(EndingCoroutine());
    }

    private IEnumerator EndingCoroutine()
    {
        // If the squash tween is missing or not playing, the coroutine ends without calling Kill.
        if ((_squashTween != null) && _squashTween.IsPlaying())
        {
            int loopsCount = _squashTween.CompletedLoops() + 1;
            yield return _squashTween.WaitForElapsedLoops(loopsCount);

            Kill();
        }
    }

    /// <summary>
    /// Lets callers test a dancer with if (_dancer), the same way they test Unity objects.
    /// </summary>
    public static implicit operator bool(MushroomDancer self)
    {
        return (self != null);
    }
}

public static class MushroomDancerHelper
{
    public static void KillSafe(this MushroomDancer self)
    {
        if (self != null)
        {
            self.Kill();
        }
    }
}
