/*
 * World-space variant that follows a moving target. It first jumps in world space to where the
 * target was. It then chases the target with SmoothDamp each frame until within targetMinDist.
 * Finally it snaps onto the target and reports arrival.
 */
using DG.Tweening;
using SC.Math;
using System.Collections;
using UnityEngine;

public abstract class BaseCannonProjectileForNonParallaxTarget<T> : BaseCannonProjectile<T> where T : BaseCannonProjectile<T>
{
    protected override IEnumerator ApproachTarget( Transform target)
    {
        var preset       =  basePreset;
        var minDist      = preset.targetMinDist;
        var maxSpeed     = preset.maxSpeed;
        var maxTime      = preset.maxTime;

        //Jump to target
        var thisPosition    = _transform.position;
        var targetPosition  = target.position;
        var diffPosition    = targetPosition - thisPosition;
        var dist            = Mathf.Abs(diffPosition.x);
        // Unlike the base, the time has no lower bound, so a target at zero horizontal gap gives a
        // zero-length jump.
        var time            = Mathf.Min(maxTime, dist / maxSpeed);
        
        var distRange = preset.yOffsetDistRange;
        var ampRange  = preset.yOffsetAmpRange;
        var yOffsetAmp = MathExt.LerpClamp(dist, distRange.min, distRange.max, ampRange.min, ampRange.max);

        yield return _transform.DOJump(targetPosition, yOffsetAmp, 1, time)
            .SetEase(Ease.Linear).WaitForCompletion();
        
        //Approach target
        diffPosition = target.position - _transform.position;
        dist = diffPosition.magnitude;
        time = Mathf.Min(maxTime, dist / maxSpeed);
        // The starting velocity points at the target at full speed, so the chase moves from its
        // first frame.
        var velocity = maxSpeed * diffPosition.normalized;

        while (dist > minDist)
        {
            _transform.position = Vector3.SmoothDamp( _transform.position, target.position, ref velocity, time, maxSpeed);
            diffPosition = target.position - _transform.position;
            dist = diffPosition.magnitude;
            
            yield return null;
        }

        // Snapping closes the remaining gap of up to targetMinDist before arrival is reported.
        _transform.position = target.position;            
        OnTargetApproached();
    }
}
