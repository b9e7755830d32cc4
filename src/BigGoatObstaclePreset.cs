/*
 * Preset for the big goat obstacle: jump shape, spawn height offset, salto force, a
 * boosted-vehicle ratio and two attack profiles kept in nested structs. CopySerialized publishes
 * these into public runtime fields. isDelayedAttack draws a new random choice between the normal
 * and the delayed attack each time it is read.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/BigGoatObstaclePreset", fileName = "BigGoatObstaclePreset")]
public class BigGoatObstaclePreset : BasePreset
{
    /// <summary>
    /// Tooltip shared by every speed field in both attack structs: 0 stands for normal vehicle
    /// speed and 1 for boosted vehicle speed.
    /// </summary>
    private const string kSpeedToolip = "Normalized speed of big goat from normal vehicle speed (0) to boosted vehicle speed (1)";
    [Header("Jump")]
    [SerializeField] private float _jumpHeight = 0.5f;
    [SerializeField] private float _jumpWidth = 2f;
    [SerializeField] private AnimationCurve _jumpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Attack")]
    [SerializeField][NormalizedRange] private float _normalVsDelayedRatio = 0.5f;
    [SerializeField][Space] private NormalAttack _normalAttack = NormalAttack.Default;
    [SerializeField][Space] private DelayedAttack _delayedAttack = DelayedAttack.Default;

    /// <summary>
    /// The offset is published under the name spawnHeight.
    /// </summary>
    [SerializeField][Header("Spawn")] private float _spawnHeightOffset;
    [SerializeField][NormalizedRange] private float _vehicleBoosteredRatio = 0.5f;
    [SerializeField] private float _saltoForce = 2.5f;

    [NonSerialized] public float vehicleBoosteredRatio;
    [NonSerialized] public float jumpHeight;
    [NonSerialized] public float jumpWidth;
    [NonSerialized] public AnimationCurve jumpCurve;
    [NonSerialized] public float spawnHeight;
    [NonSerialized] public NormalAttack normalAttack;
    [NonSerialized] public DelayedAttack delayedAttack;
    [NonSerialized] public float saltoForce;

    /// <summary>
    /// The result is not cached, because each read calls GetLucky again, so two reads for the same
    /// goat may differ; read it once and keep the value.
    /// </summary>
    public bool isDelayedAttack
    { 
        get
        {
            return RandomUtility.GetLucky(_normalVsDelayedRatio);
        }
    }

    protected override bool CopySerialized()
    {
        vehicleBoosteredRatio = _vehicleBoosteredRatio;
        jumpHeight = _jumpHeight;
        jumpWidth = _jumpWidth;
        // The curve is cloned, while the other fields are assigned directly.
        jumpCurve = _jumpCurve.Clone();
        spawnHeight = _spawnHeightOffset;
        // NormalAttack and DelayedAttack are structs, so these assignments copy their values, and
        // later edits to normalAttack or delayedAttack leave the serialized fields untouched.
        normalAttack = _normalAttack;
        delayedAttack = _delayedAttack;
        saltoForce = _saltoForce;
        return true;
    }

    /// <summary>
    /// Normal attack profile: four normalized speeds, each with a duration, where run ahead takes
    /// its duration from a range instead of a single value.
    /// </summary>
    [Serializable]
    public struct NormalAttack
    {
        [Tooltip(kSpeedToolip)][NormalizedRange] public float runAheadSpeed;
        [Tooltip(kSpeedToolip)][NormalizedRange] public float ramFrontSpeed;
        [Tooltip(kSpeedToolip)][NormalizedRange] public float ramBackSpeed;
        [Tooltip(kSpeedToolip)][NormalizedRange] public float runAwaySpeed;

        public FloatRange runAheadDurationRange;
        public float ramFrontDuration;
        public float ramBackDuration;
        public float runAwayDuration;

        public static readonly NormalAttack Default = new NormalAttack
        {
            runAheadSpeed = 0.1f,
            ramFrontSpeed = 0.5f,
            ramBackSpeed = 1f,
            runAwaySpeed = 0.5f,

            ramFrontDuration = 0.5f,
            ramBackDuration = 7f,
            runAwayDuration = 7f,
            runAheadDurationRange = new FloatRange(0f, 3f),
        };
    }

    /// <summary>
    /// Delayed attack profile: only ram back and run away speeds and durations, plus a jumpDelay.
    /// </summary>
    [Serializable]
    public struct DelayedAttack
    {
        [Tooltip(kSpeedToolip)][NormalizedRange] public float ramBackSpeed;
        [Tooltip(kSpeedToolip)][NormalizedRange] public float runAwaySpeed;

        public float ramBackDuration;
        public float runAwayDuration;
        public float jumpDelay;

        /// <summary>
        /// jumpDelay is not set in Default, so it starts at 0.
        /// </summary>
        public static readonly DelayedAttack Default = new DelayedAttack
        {
            ramBackSpeed = 1f,
            runAwaySpeed = 0.5f,

            ramBackDuration = 5f,
            runAwayDuration = 7f,
        };
    }
}
