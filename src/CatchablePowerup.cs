/*
 * Marks a powerup as catchable so asCatchable returns it; stickOffset is the collider radius times
 * the factor, for example 0.5 × 0.85 = 0.425.
 */
using UnityEngine;

public abstract class CatchablePowerup : BasePowerup, ICatchablePowerup
{
    [SerializeField, NormalizedRange]
    private float _catchableRadiusFactor = 0.85f;

    public float stickOffset { get { return _collider.radius * _catchableRadiusFactor; } }

    public bool isBeingPulled { get; set; } = false;

    protected override void SetIsCatchable()
    {
        _isCatchable = true;
    }

    UnityEngine.Transform ICatchablePowerup.transform { get { return transform; } }
}
