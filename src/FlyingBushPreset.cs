/*
 * Holds the flying bush settings: ball offset, how many sticks to hide, path prefabs, speed and
 * height, and the bird's flight. Three values are random ranges that are sampled when read; the
 * rest are returned as set.
 */
using UnityEngine;
using Quests.FlyingBushInternal;
using System;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/FlyingBushPreset", fileName = "FlyingBushPreset")]
public class FlyingBushPreset : ScriptableObject
{
    [Header("BushBall")]
    [SerializeField] private Vector3Range _offsetRange;
    [Header("Sticks")]
    [SerializeField] private IntRange _hideSticksCountRange;
    [Header("Path")]
    [SerializeField] private float _height = 1f;
    [SerializeField] private float _speed;
    [SerializeField] private FlyingBushPath[] _pathPrefabs;
    [Header("BirdFly")]
    [SerializeField] private Vector3Range _birdPointRange;
    [SerializeField] private float _birdSpeed;
    [SerializeField] private AnimationCurve _birdCurve;

    /// <summary>
    /// Each read draws a new sample, so a caller needing one consistent offset must store it.
    /// </summary>
    public Vector3 offset => _offsetRange.Random();

    public FlyingBushPath[] pathPrefabs => _pathPrefabs;
    public float speed => _speed;
    public float height => _height;
    /// <summary>
    /// Sampled again on every read, like offset and birdPoint.
    /// </summary>
    public int hideSticksCount => _hideSticksCountRange.Random();

    public Vector3 birdPoint => _birdPointRange.Random();
    public float birdSpeed => _birdSpeed;
    public AnimationCurve birdCurve => _birdCurve;
}
