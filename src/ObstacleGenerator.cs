/*
 * Chooses and places obstacles along the race. Next picks a config index by weighted random,
 * multiplying each probability by factors for a total cap, a skip-first warm-up, a guarantee and
 * an in-a-row cap; when nothing qualifies it drops factors step by step, then updates per-config
 * counters. Spawn pops an instance from that config's pool and samples its path generator. It then
 * either spawns the instance and applies its surface, or recycles it. HandleSpawnState advances
 * the queue and the next moment, which is pushed forward by at least the last obstacle's
 * generatorOffset.
 */
using SC.Pools;
using SC.Pools.Factories;
using SC.Pools.Interfaces;
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DistanceMarkerDependentObstacleGenerator : ObstacleGenerator
{
    [SerializeField]
	protected ReverseDistanceMarkerGenerator _markerGenerator;
    [SerializeField]
    protected float _lastSpawnMomentOffset;

    /// <summary>
    /// Example: startMoment 100, targetDistance 900 and offset -50 stop generation from moment 950
    /// on. If the marker generator is disabled, generation always continues.
    /// </summary>
    protected override void Tack(float moment)
    {
        var lastSpawnMoment = _markerGenerator.targetDistance + _markerGenerator.startMoment;
        if (moment < (lastSpawnMoment + _lastSpawnMomentOffset) || !(_markerGenerator.isActiveAndEnabled))
        {
            base.Tack(moment);
        }
    }
}

public class ObstacleGenerator : BaseQueuedGenerator<BaseObstacle, ObstacleConfig, ObstacleConfigList, int>
{
    protected const float kZeroProbabilityFactor = 0f;
    protected const float kOneProbabilityFactor = 1f;
    protected const float kUltimateProbabilityFactor = 1e+10f;

    public event System.Action<BaseObstacle> onSpawn;

    protected float _obstacleGeneratorOffset;

    protected int _allGeneratedCount = 0;
    protected int _minSkipFirstTimes;
    protected int[] _generatedInRawCount;
    protected int[] _generatedTotalCount;
    protected int[] _generatedLastIndex;
    protected BaseObstacle _lastObstacle;
    protected WunderCameraExtra.WunderCameraParallaxLayer[] _parallaxLayers;

    private delegate bool SampleSurfaceDelegate(BasePathGenerator pathGenerator, ref Vector2 spawnPoint, out Vector2 selfPoint);

    protected virtual void OnEnable()
    {
        // Scheduling restarts from the previous moment, so re-enabling does not keep a stale next
        // moment.
        _nextMoment = _prevMoment;
        SetNextMoment();
    }

    protected override float momentOffset { get { return 1f; } }

    protected override Transform GetSpawnParent(ObstacleConfig config)
    {
        return config.parent;
    }

    public override void Init()
    {
        base.Init();
        
        InitParallaxLayers();
        InitInternal();
        // Counters must be allocated before Next indexes them. The skip-first minimum reads
        // probability, so it reflects canGenerate at init time.
        InitSkipFirstTimesOffset();
    }

    protected virtual RandomUtility.ProbabilityPredicate<ObstacleConfig> GetExtraProbabilityPredicate(RandomUtility.ProbabilityPredicate<ObstacleConfig> prevPredicate)
    {
        return (prevPredicate);
    }

    protected override int Next()
    {
        // Each factor is 0 when the total cap is reached or the warm-up is not over. The guarantee
        // factor is huge when that config is overdue.
        var generalPredicate = RandomUtility.Mul(new RandomUtility.ProbabilityPredicate<ObstacleConfig>[]{
            ProbabilityFactorWithMaxCount,
            ProbabilityFactorWithSkipFirst,
            ProbabilityFactorWithGuarantee});

        var fullPredicate = RandomUtility.Mul(generalPredicate,
            ProbabilityFactorWithSpawnInRaw);

        // First attempt uses every factor plus any subclass extras.
        var samplePredicate = RandomUtility.Mul(ProbabilityPredicate,
            GetExtraProbabilityPredicate(fullPredicate));

        var id = RandomUtility.GetIndexByProbabilities(_configs, samplePredicate);
        if (id < 0)
        {
            // Second attempt drops the in-a-row cap.
            var handlePredicate = RandomUtility.Mul(ProbabilityPredicate,
            GetExtraProbabilityPredicate(generalPredicate));

            id = RandomUtility.GetIndexByProbabilities(_configs, handlePredicate);
        }
        if (id < 0)
        {
            // Third attempt also drops the subclass extras. If this fails, id stays negative.
            var backupPredicate = RandomUtility.Mul(ProbabilityPredicate,
            generalPredicate);

            id = RandomUtility.GetIndexByProbabilities(_configs, backupPredicate);
        }

        // Picking a different id, or none, resets the previous id's in-a-row count.
        if (id != _lastId && _lastId >= 0)
        {
            _generatedInRawCount[_lastId] = 0;
        }

        if (id >= 0)
        {
            // The running total is 1-based, so after three picks the latest one stores index 3,
            // and 0 means never generated.
            _allGeneratedCount++;
            _generatedLastIndex[id] = _allGeneratedCount;
            _generatedTotalCount[id]++;
            _generatedInRawCount[id]++;
        }

        _lastId = id;

        return id;
    }

    protected override SpawnState Spawn(int id, float moment)
    {
        var point = new Vector2(moment, 0);
        return (SpawnInternal(id, point, SampleSurfaceDeep));
    }

    protected SpawnState Spawn(int id, Vector2 spawnPoint)
    {
        return (SpawnInternal(id, spawnPoint, SampleSurfaceOnce));
    }

    private SpawnState SpawnInternal(int id, Vector2 spawnPoint, SampleSurfaceDelegate SampleSurface)
    {
        if (id < 0)
        {
            return (SpawnState.Replace);
        }

        var pool = _pools[id];
        var pathGenerator = _configs[id].pathGenerator;

        _lastObstacle = pool.Pop();

        Vector2 selfPoint = spawnPoint;
        // The returned bool is not checked. The points are used as the delegate left them.
        SampleSurface(pathGenerator, ref spawnPoint, out selfPoint);

        var spawnState = _lastObstacle.CanSpawn(spawnPoint);
        if (SpawnState.Ok == spawnState)
        {
            _lastObstacle.OnSpawn(spawnPoint);
            // The surface is applied at selfPoint, which can differ from the point the obstacle
            // was placed at.
            _lastObstacle.OnGenerateSurface(pathGenerator, selfPoint);
            // Kept for SetNextMoment so the next obstacle leaves room for this one.
            _obstacleGeneratorOffset = _lastObstacle.generatorOffset;
            onSpawn.InvokeSafe(_lastObstacle);
            return (spawnState);
        }

        // Any non-Ok result sends the instance straight back to its pool.
        _lastObstacle.Recycle();
        return (spawnState);
    }

    private bool SampleSurfaceDeep(BasePathGenerator pathGenerator, ref Vector2 spawnPoint, out Vector2 selfPoint)
    {
        // Lets the path generator adjust spawnPoint and fill selfPoint.
        return pathGenerator.Sample(ref spawnPoint, out selfPoint, true);
    }

    private bool SampleSurfaceOnce(BasePathGenerator pathGenerator, ref Vector2 spawnPoint, out Vector2 selfPoint)
    {
        selfPoint = spawnPoint;
        // spawnPoint is left unchanged; only the copy in selfPoint is sampled.
        return pathGenerator.SampleOnce(ref selfPoint);
    }

    protected override void SetNextMoment()
    {
        var period = _periodRange.Random();
        // Example: a random period of 6 with an offset of 10 advances the moment by 10.
        _nextMoment += (Mathf.Max(period, _obstacleGeneratorOffset));
    }

    protected override void HandleSpawnState(SpawnState state)
    {
        switch (state)
        {
            case SpawnState.Ok:
            // Drop is treated like Ok: the entry is consumed and the moment advances.
            case SpawnState.Drop:
                PopQueue();
                SetNextMoment();
                FillQueue();
                break;

            case SpawnState.Replace:
                // The moment is not advanced, so the refilled queue tries again at the same spot.
                PopQueue();
                FillQueue();
                break;
        }

        _prevState = state;
    }

    protected float ProbabilityPredicate(ObstacleConfig config)
    {
        return config.probability;
    }

    protected float ProbabilityFactorWithGuarantee(ObstacleConfig config)
    {
        var guaranteedCount = config.guaranteedCount;
        if (0 >= guaranteedCount)
        {
            return (kOneProbabilityFactor);
        }

        var lastIndex = _generatedLastIndex[config.id];
        // Example: guaranteedCount 5, lastIndex 3, total 8 gives 8 - 3 - 5 + 1 = 1, so the factor
        // is 1e10. It grows with each further pick, so an overdue config outweighs every other. A
        // config never generated becomes overdue once the total reaches guaranteedCount.
        var sympatheticCount = _allGeneratedCount - lastIndex - guaranteedCount + 1;
        if (0 < sympatheticCount)
        {
            return (kUltimateProbabilityFactor * sympatheticCount);
        }

        return (kOneProbabilityFactor);
    }

    protected float ProbabilityFactorWithSkipFirst(ObstacleConfig config)
    {
        // Configs at or below the lowest skipFirstTimes among positive-probability configs are
        // exempt. Example: with a minimum of 0 and skip 3, the factor is 0 until three obstacles
        // have been generated.
        if (config.skipFirstTimes <= _minSkipFirstTimes){
            return (kOneProbabilityFactor);
        }

        return ((config.skipFirstTimes <= _allGeneratedCount) ? (kOneProbabilityFactor) : (kZeroProbabilityFactor));
    }

    protected float ProbabilityFactorWithSpawnInRaw(ObstacleConfig config)
    {
        var times = config.spawnInRawTimes;
        
        if (0 >= times)
        {
            return (kOneProbabilityFactor);
        }

        // Counts consecutive picks of this id, which are reset when another id is picked.
        return ((_generatedInRawCount[config.id] < times) ? (kOneProbabilityFactor) : (kZeroProbabilityFactor));
    }

    protected float ProbabilityFactorWithMaxCount(ObstacleConfig config)
    {
        var times = config.maxCount;

        if (0 >= times)
        {
            return (kOneProbabilityFactor);
        }

        return ((_generatedTotalCount[config.id] < times) ? (kOneProbabilityFactor) : (kZeroProbabilityFactor));
    }
    
    /// <summary>
    /// Returns the first config whose obstacle is a T, or -1 if none is.
    /// </summary>
    protected int FindID<T>() where T : class, IObstacle
    {
        for (int i = 0, length = _configs.Length; i < length; ++i)
        {
            var obstacle = _configs[i].obstacle as T;
            if (null != obstacle)
            {
                return (i);
            }
        }
        return (-1);
    }

    protected int[] FindIDs<T>() where T : class, IObstacle
    {
        var length = _configs.Length;
        var result = new List<int>(length);
        for (int i = 0; i < length; ++i)
        {
            var obstacle = _configs[i].obstacle as T;
            if (null != obstacle)
            {
                result.Add(i);
            }
        }
        return (result.ToArray());
    }

    private void InitInternal()
    {
        var configsLength = _configs.Length;
        _generatedInRawCount = new int[configsLength];
        _generatedTotalCount = new int[configsLength];
        _generatedLastIndex = new int[configsLength];
    }

    private void InitSkipFirstTimesOffset()
    {
        _minSkipFirstTimes = 0;
        // Only configs with positive probability at init time count. If there are none, the
        // minimum stays 0.
        var result = int.MaxValue;
        foreach (var config in _configs)
        {
            if (config.probability > 0)
            {
                result = Mathf.Min(result, config.skipFirstTimes);
                _minSkipFirstTimes = result;
            }
        }
    }

    private void InitParallaxLayers()
    {
        var configsLength = _configs.Length;
        _parallaxLayers = new WunderCameraExtra.WunderCameraParallaxLayer[configsLength];

        for (int i = 0; i < configsLength; ++i)
        {
            var config = _configs[i];
            var transform = config.parent;
            // Also looks on the parent itself. The entry stays null when no parallax layer is
            // found.
            var parallaxLayer = transform.GetComponentInParent<WunderCameraExtra.WunderCameraParallaxLayer>();

            _parallaxLayers[i] = (parallaxLayer);
        }
    }
}
