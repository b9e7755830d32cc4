/*
 * Creates one random pool of sand dunes on first Init and keeps it until Clear. It also supplies
 * overlap samples and a depth that alternates between the two ends of its range.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Data/SandDunesSharedPool",
    fileName = "SandDunesSharedPool")]
public class SandDunesSharedPool : ScriptableObject
{
    [SerializeField]
    private int _duneCount = 25;
    [SerializeField]
    private FloatRange _duneOverlapFactorRange = new FloatRange(0.2f, 0.4f);
    [SerializeField]
    private FloatRange _depthRange = new FloatRange(-0.5f, 0.5f);
    [SerializeField]
    private SandDune _dunePrefab;

    private RandomComponentPool<SandDune> _dunePool;
    /// <summary>
    /// Flips on each depth read; it is runtime state and not serialized.
    /// </summary>
    private bool _depthOrder;

    public RandomComponentPool<SandDune> dunePool => _dunePool;

    /// <summary>
    /// Init must run first, or _dunePool is null and this throws.
    /// </summary>
    public SandDune PopSandDune() => _dunePool.Pop();

    /// <summary>
    /// The first read flips the flag to true and returns min, the next returns max, then min again,
    /// so neighbouring dunes alternate depth.
    /// </summary>
    public float depth
    {
        get
        {
            _depthOrder = !_depthOrder;
            
            return _depthOrder ? _depthRange.min : _depthRange.max;
        }
    }
    public float duneOverlapFactor => _duneOverlapFactorRange.Random();

    public void Init(Transform root)
    {
        // Later Init calls do nothing until Clear drops the pool, so the first root passed is the
        // one kept.
        if (_dunePool == null)
        {
            _dunePool = new RandomComponentPool<SandDune>(_duneCount, new[] { _dunePrefab }, root);
        }
    }

    /// <summary>
    /// Only drops the reference; the next Init builds a new pool.
    /// </summary>
    public void Clear()
    {
        _dunePool = null;
    }
}
