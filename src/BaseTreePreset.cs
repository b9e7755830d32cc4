/*
 * Holds tree generation settings: trunk size and tilt, crown placement, branch chances, crown and
 * trunk sprites, and a cycling sorting order. Ranged properties sample on every read.
 * localSortingOrder is the one stateful member: it advances a counter on each read. That counter
 * lives on the asset, so every reader of the same asset shares one sequence.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/BaseTreePreset",
    fileName = "New_BaseTreePreset")]
public class BaseTreePreset : ScriptableObject
{
    public enum WidthMode
    {
        Absolute,
        Relative
    }

    [SerializeField]
    protected float _maxCameraDeadZone = 0.5f;
    [SerializeField]
    protected float _parallaxCompensationFactor = 1;
    [SerializeField]
    protected WidthMode _trunkWidthMode;
    /// <summary>
    /// Grid that trunkWidth is rounded to; it is a divisor there, so it needs a nonzero value.
    /// </summary>
    [SerializeField]
    protected float _trunkWidthStep = 0.01f;
    [SerializeField]
    protected FloatRange _trunkWidth = new FloatRange(0.04f, 0.16f);
    [SerializeField]
    protected FloatRange _trunkHeightFactor = new FloatRange(7.2f, 12f);
    [SerializeField]
    protected FloatRange _trunkHeightLimit = new FloatRange(1.5f, 2.25f);
    [SerializeField]
    protected FloatRange _trunkAngle = new FloatRange(0, 0);
    [SerializeField]
    protected Vector2Range _midCrownPositionFactor = new Vector2Range(new Vector2(-3.2f, 0.4f), new Vector2(3.2f, 0.64f));
    [SerializeField]
    protected Vector2Range _branchSizeFactor = new Vector2Range(new Vector2(0.8f, 0.16f), new Vector2(1.60f, 0.32f));
    [SerializeField]
    protected FloatRange _branchPositionFactor = new FloatRange(0.24f, 0.40f);
    [NormalizedRange]
    [SerializeField]
    protected float _branchProbability = 0.64f;
    [NormalizedRange]
    [SerializeField]
    protected float _midCrownProbability = 0.64f;
    // difference from default position
    [SerializeField]
    protected float _downStretch = 5;

    [SerializeField]
    protected Sprite[] _crownSprites = new Sprite[0];
    [SerializeField]
    protected Sprite[] _trunkSprites = new Sprite[0];
    [SerializeField]
    protected int _maxLocalSortingOrder = 5;

    /// <summary>
    /// Not serialized, so the counter starts at 0 each time the asset is loaded and is not saved
    /// back to it.
    /// </summary>
    protected int _localSortingOrder = 0;

    /// <summary>
    /// Clamps the cycle length to zero or more so the modulo in localSortingOrder never sees a
    /// negative divisor.
    /// </summary>
    protected virtual void OnValidate()
    {
        _maxLocalSortingOrder = Mathf.Max(_maxLocalSortingOrder,0);
    }
    
    /// <summary>
    /// Returns the current value, then advances. With max 5, reads give 0,1,2,3,4,0. With max 0,
    /// the value stays 0 and no modulo by zero happens.
    /// </summary>
    public int localSortingOrder
    {
        get
        {
            int v = _localSortingOrder;
            
            if (_maxLocalSortingOrder > 0)
            {
                _localSortingOrder = ((_localSortingOrder+1) % _maxLocalSortingOrder);
            }

            return v;
        }
    } 
    public float maxCameraDeadZone => _maxCameraDeadZone;
    public float parallaxCompensationFactor => _parallaxCompensationFactor;
    public WidthMode trunkWidthMode => _trunkWidthMode;
    /// <summary>
    /// Sample, divide by the step, round, then multiply back. Example: 0.087 with step 0.01 gives
    /// 8.7, rounded to 9, giving 0.09.
    /// </summary>
    public float trunkWidth => Mathf.Round(_trunkWidth.Random()/_trunkWidthStep) * _trunkWidthStep;
    public float trunkHeightFactor => _trunkHeightFactor.Random();
    /// <summary>
    /// Returns the range itself, not a sample, so the caller chooses how to use its bounds.
    /// </summary>
    public FloatRange trunkHeightLimit => _trunkHeightLimit;
    public float trunkAngle => _trunkAngle.Random();
    public Quaternion trunkRotation => Quaternion.Euler(0, 0, _trunkAngle.Random());
    public Vector2 midCrownPositionFactor => _midCrownPositionFactor.Random();
    public Vector2 branchSizeFactor => _branchSizeFactor.Random();
    public float branchPositionFactor => _branchPositionFactor.Random();
    /// <summary>
    /// Probabilities are returned raw; the caller does the roll.
    /// </summary>
    public float branchProbability => _branchProbability;
    public float midCrownProbability => _midCrownProbability;
    public float downStretch => _downStretch;

    /// <summary>
    /// Null when the array is empty.
    /// </summary>
    public Sprite crownSprite => _crownSprites.Length == 0 ? null : _crownSprites.Random();
    public Sprite trunkSprite => _trunkSprites.Length == 0 ? null : _trunkSprites.Random();
}
