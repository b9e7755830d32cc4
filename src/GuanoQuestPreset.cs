/*
 * Holds the guano quest tuning for bats, indicator tweens and collecting. Bat count, delays, fly
 * point and speed are random ranges sampled on each property read. The curve, tween durations and
 * collect values are returned as set.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/GuanoQuestPreset", fileName = "GuanoQuestPreset")]
public class GuanoQuestPreset : ScriptableObject
{
    [Header("Bats")]
    [SerializeField] [MinMaxRange(5,30)] IntRange _batsCountRange = new IntRange(10, 15);
    [SerializeField] FloatRange _batWakeUpDelayRange;
    [SerializeField] FloatRange _batFlyDelayRange;
    [SerializeField] Vector2Range _batFlyPointRange;
    [SerializeField] FloatRange _batSpeedRange = new FloatRange(0.4f,0.6f);
    /// <summary>
    /// The default linear curve maps 0 to 0 and 1 to 1, so progress stays unchanged until the curve
    /// is edited.
    /// </summary>
    [SerializeField] AnimationCurve _flyCurve = AnimationCurve.Linear(0,0,1,1);

    [Header("Indicator")]
    [SerializeField] float _fillTweenDuration;
    [SerializeField] float _emptyTweenDuration;

    [Header("Collect")]
    [Tooltip("Speed factor relative to current vehicle horizontal velocity")]
    [SerializeField] float _collectSpeedFactor = 1.5f;
    [SerializeField] Vector3 _collectScale = new Vector3(0.5f, 0.5f, 1);
    [SerializeField] float _collectThreshold = 0.01f;

    /// <summary>
    /// Each read samples a new value, so one spawn pass should read it once and keep the result.
    /// </summary>
    public int batsCount => _batsCountRange.Random();
    public float batWakeUpDelay => _batWakeUpDelayRange.Random();
    public Vector2 flyPoint => _batFlyPointRange.Random();
    public float flyDelay => _batFlyDelayRange.Random();
    public float batSpeed => _batSpeedRange.Random();
    public AnimationCurve flyCurve => _flyCurve;
    public float fillTweenDuration => _fillTweenDuration;
    public float emptyTweenDuration => _emptyTweenDuration;
    public float collectSpeedFactor => _collectSpeedFactor;
    public float collectThreshold => _collectThreshold;

    public Vector3 collectScale => _collectScale;
}
