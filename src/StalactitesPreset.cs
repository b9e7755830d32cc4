/*
 * Configures falling stalactites: a random prefab per read, a base fall speed and curve, a
 * collision time, and separate delay and speed for the Ahead and Behind fall types. fallType picks
 * Ahead or Behind on each read, and GetFallParams turns that choice into the matching stored
 * parameters.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

using StalactiteBase = Obstacles.StalactitesInternal.Stalactite;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Obstacles/StalactitesPreset", fileName ="StalactitesPreset")]
public class StalactitesPreset : ScriptableObject
{
    [System.Serializable]
    public struct FallParams
    {
        public float delay;
        public float speed;

        /// <summary>
        /// These static readonly defaults are copied into the serialized fields below; because
        /// FallParams is a struct, editing a field never changes these.
        /// </summary>
        public static readonly FallParams kDefaultAhead = new FallParams
        {
            delay = 0f,
            speed = 1.1f
        };
        
        public static readonly FallParams kDefaultBehind = new FallParams
        {
            delay = 0f,
            speed = 2.8f
        };
    }

    public enum FallType { Ahead, Behind }

    [SerializeField] StalactiteBase[] _stalactitePrefabs;

    public StalactiteBase stalactitePrefab => _stalactitePrefabs.Random();
    public float fallSpeed => _stalactiteFallSpeed;
    public AnimationCurve fallCurve => _stalactiteFallCurve;

    /// <summary>
    /// Behind when GetLucky on _aheadBehindRatio returns true, otherwise Ahead; each read may
    /// differ.
    /// </summary>
    public FallType fallType => _aheadBehindRatio.GetLucky() ? FallType.Behind : FallType.Ahead;
    public FallParams GetFallParams(FallType type)
    {
        switch (type)
        {
            case FallType.Ahead:
                return _aheadFallParams;

            case FallType.Behind:
            // Any value other than Ahead, including undefined casts, falls through to the behind
            // parameters.
            default:
                return _behindFallParams;
        }
    }
    public float collisionTime => _collisionTime;

    [SerializeField] float _stalactiteFallSpeed = 1f;
    [SerializeField] AnimationCurve _stalactiteFallCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [SerializeField] FallParams _aheadFallParams = FallParams.kDefaultAhead;
    [SerializeField] FallParams _behindFallParams = FallParams.kDefaultBehind;

    [SerializeField, NormalizedRange] float _aheadBehindRatio = .5f;
    [SerializeField, NormalizedRange] float _collisionTime = .9f;
}
