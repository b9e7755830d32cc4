/*
 * Holds the hedgehog obstacle settings: how many hedgehogs appear, their spacing and timing, and
 * each hedgehog's size, speed and two jump profiles. Count, size and jump height factors are
 * sampled on every read. Both jumps default to JumpData.Default.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/HedgehogsObstaclePreset", fileName = "HedgehogsObstaclePreset")]
public class HedgehogsObstaclePreset : ScriptableObject
{
    [SerializeField] private IntRange _countRange = new IntRange(7, 10);
    [SerializeField] private float _gap = 0.025f;
    [SerializeField] private float _hopDelay = 0.1f;
    [SerializeField] private float _runDelay = 0.05f;
    [SerializeField] private float _runStartDelay = 0.5f;
    [Header("Per-hedgehog")]
    [SerializeField] private FloatRange _sizeRange = new FloatRange(0.64f, 1f);
    [SerializeField] private float _moveSpeed = 0.1f;
    [SerializeField] private JumpData _hopJump = JumpData.Default;
    [SerializeField] private JumpData _hitJump = JumpData.Default;

    /// <summary>
    /// count draws a new random value from the range, while countRange exposes the bounds
    /// themselves, 7 and 10 by default.
    /// </summary>
    public int count => _countRange.Random();
    public IntRange countRange => _countRange;
    public float gap => _gap;
    public float hopDelay => _hopDelay;
    public float runDelay => _runDelay;
    public float runStartDelay => _runStartDelay;
    public float size => _sizeRange.Random();
    public float moveSpeed => _moveSpeed;
    public JumpData hopJump => _hopJump;
    public JumpData hitJump => _hitJump;

    [System.Serializable]
    public struct JumpData
    {
        /// <summary>
        /// Default is a property, so each use builds a new value with its own AnimationCurve. As a
        /// result, the hop and hit jumps never share one curve instance.
        /// </summary>
        public static JumpData Default => new JumpData {
            heightFactorRange = new FloatRange(0.1f,0.12f),
            speed = 0.4f,
            curve = AnimationCurve.Linear(0,0,1,1)
        };

        [SerializeField] public FloatRange heightFactorRange;
        [SerializeField] public float speed;
        [SerializeField] public AnimationCurve curve;

        /// <summary>
        /// Each read samples a new factor from heightFactorRange.
        /// </summary>
        public float heightFactor => heightFactorRange.Random();
    }
}
