/*
 * A rain mushroom that also bounces and squashes through a MushroomDancer, which it creates once
 * in OnInstantiate and disposes in OnDestroy. It dances straight after spawning only if it is
 * raining; otherwise dancing begins when the rise tween completes. The shared data's onDancing
 * event starts or stops dancing while it is raining. Disappearing waits for the current squash
 * loop to end before the sink tween starts.
 */
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;
using System.Collections;

public class DancingRainMushroomController : RainMushroomController
{
    [SerializeField]
    private Transform _positionTransform = default;

    [SerializeField]
    private Transform _scaleTransform = default;

    [SerializeField]
    private MusroomDancePreset _dancePreset = default;

    [SerializeField]
    private MushroomDanceSharedData _sharedData = default;

    private MushroomDancer _dancer;
    private Coroutine _disappearCoroutine;

    private void OnDestroy()
    {
        _sharedData.onDancing -= OnDancing;

        if (_dancer)
        {
            _dancer.Dispose();
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _dancer = new MushroomDancer(this, _positionTransform, _scaleTransform, _dancePreset);
        _sharedData.onDancing += OnDancing;
    }

    public override void Spawn(Vector2 point)
    {
        base.Spawn(point);

        // OnSpawn must come before Dance so that the jump target, duration and factor belong to
        // this spawn point.
        _dancer.OnSpawn(point, _sharedData.danceFactor);

        if (_isRain)
        {
            _dancer.Dance();
        }
    }

    public override void OnPush()
    {
        base.OnPush();

        _dancer.KillSafe();
        this.StopCoroutineSafe(ref _disappearCoroutine);
    }

    /// <summary>
    /// Skipped when pooled or inactive, because Unity cannot start a coroutine on an inactive
    /// object.
    /// </summary>
    public override void Disappear()
    {
        if (isInPool || !_gameObject.activeInHierarchy)
        {
            return;
        }

        _disappearCoroutine = StartCoroutine(DisappearCoroutine());
    }

    protected override void OnAppearComplete()
    {
        base.OnAppearComplete();
        _dancer.Dance();
    }

    protected override void OnCollect()
    {
        base.OnCollect();
        _dancer.KillSafe();
    }

    /// <summary>
    /// Waits one loop past the loops already completed, so the scale stops on a loop boundary. For
    /// example, after 3 completed loops it waits until 4 have elapsed, kills the dance, and only
    /// then sinks. Without a playing squash tween it sinks at once.
    /// </summary>
    private IEnumerator DisappearCoroutine()
    {
        if (_dancer)
        {
            var squashTween = _dancer.squashTween;

            if ((squashTween != null) && squashTween.IsPlaying())
            {
                int loopsCount = squashTween.CompletedLoops() + 1;
                yield return squashTween.WaitForElapsedLoops(loopsCount);

                _dancer.Kill();
            }
        }

        base.Disappear();
    }

    /// <summary>
    /// Ignored while it is dry or pooled, so a sunken mushroom never starts dancing underground.
    /// </summary>
    private void OnDancing(bool state)
    {
        if (!_isRain || isInPool)
        {
            return;
        }

        if (state)
        {
            _dancer.Dance();
        }
        else
        {
            _dancer.Stop();
        }
    }
}
