/*
 * Base for pooled cannon projectiles. Init stores the cannon holder. Launch places the projectile
 * at the holder's launch position and starts one of two coroutines. With a target, it tweens a
 * single arc to where the target was, taking a time derived from speed. Without a target, it flies
 * a fixed horizontal distance while rising along a sine curve. Subclasses decide what arrival and
 * a miss do; a miss first plays the optional miss sound.
 */
using DG.Tweening;
using SC.Math;
using System.Collections;
using UnityEngine;

public abstract class BaseCannonProjectile<T> : Poolable<T> where T : BaseCannonProjectile<T>
{
    [SerializeField]
    protected AudioSource _missAudio;
    
    protected Transform _transform;
    protected CannonModificatorHolder _cannon;
    protected Coroutine _coroutine;

    protected abstract BaseProjectilePreset basePreset { get; }
    protected abstract void OnTargetApproached();
    protected abstract void OnTargetMissed();

    public override void OnPush() {}

    public override void OnPop() {}

    protected virtual void Awake()
    {
        _transform = transform;
    }

    public virtual void Init( CannonModificatorHolder cannon)
    {
        _cannon = cannon;
    }
    
    protected virtual void Launch( Transform target)
    {
        _transform.position = _cannon.launchPosition;
        
        // A null target always takes the fake-target path, which ends in OnTargetMissed.
        if (null != target)
        {
            _coroutine = StartCoroutine(ApproachTarget( target));
        }
        else
        {
            _coroutine = StartCoroutine(ApproachFakeTarget());            
        }
    }

    protected virtual IEnumerator ApproachTarget( Transform target)
    {
        var preset       =  basePreset;
        var minDist      = preset.targetMinDist;
        var maxSpeed     = preset.maxSpeed;
        var maxTime      = preset.maxTime;
        var minTime      = preset.minTime;

        //Jump to target
        var thisPosition    = _transform.position;
        var thisLocalPosition = _transform.localPosition;
        var diffPosition    = target.position - thisPosition;
        // The world-space offset is added to the local position, so the jump ends on the target
        // only when the parent is unrotated and unscaled.
        var jumpPoint       = thisLocalPosition + diffPosition;
        // Only the horizontal gap counts toward both duration and arc height.
        var dist            = Mathf.Abs(diffPosition.x);
        
        // Duration is distance over speed, then clamped: dist 10 and maxSpeed 20 give 0.5 s, which
        // is then held within [minTime, maxTime].
        var duration        = Mathf.Clamp(dist / maxSpeed, minTime, maxTime);

        var distRange = preset.yOffsetDistRange;
        var ampRange  = preset.yOffsetAmpRange;
        var yOffsetAmp = MathExt.LerpClamp(dist, distRange.min, distRange.max, ampRange.min, ampRange.max);

        // The target is sampled once before the tween, so later target movement is not followed.
        yield return _transform.DOLocalJump(jumpPoint, yOffsetAmp, 1, duration)
            .SetEase(Ease.Linear).WaitForCompletion();
        
        OnTargetApproached();
    }

    IEnumerator ApproachFakeTarget()
    {
        var preset = basePreset;
        var yRatio = preset.fakeTargetYRatio;
        var maxHeight    = preset.fakeTargetYOffset;
        var speed = preset.fakeTargetMaxSpeed;
        var selfPosition = _transform.position;
        float yPos = selfPosition.y;

        // Flight time is the horizontal offset divided by speed: an offset of 10 at speed 5 takes
        // 2 s.
        var requiredTime = preset.fakeTargetXOffset / speed;
        var timeLeft = requiredTime;

        while (timeLeft > 0f)
        {
            var deltaTime = Time.deltaTime;
            // a runs from 0 to 1 as time runs out. With yRatio 1 it rises linearly. With yRatio 2
            // it stays 0 for the first half and rises over the second half.
            var a = 1f - Mathf.Clamp01(timeLeft / requiredTime * yRatio);
            // The sine eases the height so it reaches maxHeight above the start exactly when a
            // reaches 1.
            selfPosition.y = yPos + Mathf.Sin(a * Mathf.PI * 0.5f) * maxHeight;
            // Horizontal motion is constant speed to the right, independent of any target.
            selfPosition.x += speed * deltaTime;
            _transform.position = selfPosition;                

            timeLeft -= deltaTime;
            yield return null;
        }
        
        if (null != _missAudio)
        {
            _missAudio.Play();
        }
        OnTargetMissed();
    }
}
