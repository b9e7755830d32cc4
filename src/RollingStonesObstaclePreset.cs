/*
 * Configures a rolling stones obstacle: how many stones and their spacing, per-stone size,
 * movement and hop motion, a particles threshold, camera shake settings and the jump applied on a
 * hit. Properties pass the Inspector fields through. count draws a new value from _countRange on
 * every read, while countRange exposes the range itself.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Obstacles/RollingStonesObstaclePreset", fileName = "RollingStonesObstaclePreset")]
public class RollingStonesObstaclePreset : ScriptableObject
{
    [System.Serializable]
    public struct HitJumpData
    {
        public float force;
        public float duration;
        public AnimationCurve curve;

        /// <summary>
        /// Sets only force and duration; curve keeps its default until it is assigned in the
        /// Inspector.
        /// </summary>
        public static readonly HitJumpData Default = new HitJumpData
        {
            force = .25f,
            duration = 1.3f
        };
    }

    public int count => _countRange.Random(true);
    public IntRange countRange => _countRange;
    
    public float gap => _gap;
    
    public FloatRange sizeRange => _sizeRange;
    public float moveSpeed => _moveSpeed;
    
    [Header ("Hop")]
    
    [SerializeField] float _hopOffset;
    public float hopOffset => _hopOffset;
    
    [SerializeField] AnimationCurve _hopCurve;
    public AnimationCurve hopCurve => _hopCurve;
    public float hopSpeed => _hopSpeed;

    public float particlesTreshold => _particlesTreshold;

    public HitJumpData hitJumpData => _hitJumpData;

    [Header ("CameraShake")]

    [SerializeField] float _shakeMinDistance;
    /// <summary>
    /// Exposes the serialized minimum shake distance under a shorter name.
    /// </summary>
    public float shakeDistance => _shakeMinDistance;
    
    [SerializeField] AnimationCurve _shakeForceCurve;
    public AnimationCurve shakeForceCurve => _shakeForceCurve;

    [SerializeField] IntRange _countRange = new IntRange(7, 10);
    [SerializeField] float _gap = 0.025f;
    
    [Header("Per-stone")]
    [SerializeField] FloatRange _sizeRange = new FloatRange(0.64f, 1f);
    [SerializeField] float _particlesTreshold = 0.97f;
    [SerializeField] float _moveSpeed = 0.1f;
    [SerializeField] float _hopSpeed = 0.75f;
    
    [Header("HitJump")]
    [SerializeField] HitJumpData _hitJumpData = HitJumpData.Default;
}
