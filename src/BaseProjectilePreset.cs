/*
 * Tuning asset read by projectiles. It holds a minimum and maximum time, a minimum target
 * distance, a speed cap, range bounds for a vertical offset, and settings for a fake target
 * position. It stores only serialized values behind read-only properties; derived presets add
 * settings for a specific projectile.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/Projectiles/BaseProjectilePreset")]
public class BaseProjectilePreset : ScriptableObject
{
    [SerializeField]
    protected float _minTime;
    
    public float minTime => _minTime;
    
    /// <summary>
    /// FormerlySerializedAs makes values saved under the _approachTime field name load into this
    /// field.
    /// </summary>
    [SerializeField]
    [UnityEngine.Serialization.FormerlySerializedAs("_approachTime")]
    protected float _maxTime = 0.2f;
    
    public float maxTime => _maxTime;
    
    [SerializeField]
    protected float _targetMinDist = 0.05f;
    
    public float targetMinDist => _targetMinDist;
    
    [SerializeField]
    protected float _maxSpeed = 5.6f;
    
    public float maxSpeed => _maxSpeed;

    /// <summary>
    /// Only the bounds are stored here; the consumer decides how a value is picked from the range.
    /// </summary>
    [SerializeField]
    protected FloatRange _yOffsetAmpRange = new FloatRange(0.16f, 0.6f);
    
    public FloatRange yOffsetAmpRange => _yOffsetAmpRange;

    [SerializeField]
    protected FloatRange _yOffsetDistRange = new FloatRange(0.25f, 1.25f);

    public FloatRange yOffsetDistRange => _yOffsetDistRange;
    
    [SerializeField]
    protected float _fakeTargetXOffset = 3f;

    public float fakeTargetXOffset => _fakeTargetXOffset;
    
    [SerializeField]
    protected float _fakeTargetYOffset = 0.42f;

    public float fakeTargetYOffset => _fakeTargetYOffset;
    
    [SerializeField]
    protected float _fakeTargetYRatio = 1.42f;

    public float fakeTargetYRatio => _fakeTargetYRatio;
    
    [SerializeField]
    protected float _fakeTargetApproachTime = 0.5f;

    public float fakeTargetApproachTime => _fakeTargetApproachTime;
    
    [SerializeField]
    protected float _fakeTargetMaxSpeed = 4.2f;

    public float fakeTargetMaxSpeed => _fakeTargetMaxSpeed;
}
