/*
 * Shared setup for pooled spawn generators that are driven by moments from TickableGenerator. Init
 * runs once: it seeds the next spawn moment from the first-moment range and builds one component
 * pool per config, in config order. It also writes each config's index into its id, so a config's
 * id also indexes _pools. Subclasses choose what to spawn through Next and Spawn and advance the
 * schedule with SetNextMoment.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public abstract class BaseGenerator<F, U, C, K> : TickableGenerator
    where F : Poolable<F>
    where U : BasePoolableGeneratableConfig<F>
    where C : BasePoolableGeneratableConfigList<F, U>
{
    [SerializeField]
    protected FloatRange _firstMomentRange = new FloatRange(0, 0);
    [SerializeField]
    protected FloatRange _periodRange = new FloatRange(10, 10);

    [SerializeField]
    protected C _configsList;
    protected U[] _configs { get { return _configsList.list; } }

    /// <summary>
    /// True if any config has a positive probability; an empty list gives false.
    /// </summary>
    protected virtual bool _canGenerate
    {
        get
        {
            for (int i = 0, n = _configs.Length; i < n; i++)
            {
                if (_configs[i].probability > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    protected ComponentPool<F>[] _pools;

    protected float _nextMoment;
    protected SpawnState _prevState;
    protected bool _isInited = false;

    protected virtual void Start() { }

    public override void Init()
    {
        // The guard makes repeated Init calls no-ops, so pools are built only once.
        if (_isInited) { return; }
        _isInited = true;

        InitNextMoment();
        InitPools();
        InitConfigIds();
    }

    protected virtual void SetNextMoment()
    {
        // Adds to the previous scheduled moment rather than the current time, so spawns keep their
        // spacing; with the default 10..10 range they fall every 10 units.
        _nextMoment += _periodRange.Random();
    }

    protected virtual void OnInstantiatePoolable(F poolable)
    { }

    private void InitPools()
    {
        int n = _configs.Length;
        _pools = new ComponentPool<F>[n];
        for (int i = 0; i < n; ++i)
        {
            U config = _configs[i];
            Transform spawnParent = GetSpawnParent(config);
            int size = config.poolSize;
            _pools[i] =
                new ComponentPool<F>(size, config.generatable, spawnParent,
                                     OnInstantiatePoolable);
        }
    }

    protected abstract Transform GetSpawnParent(U config);

    private void InitConfigIds()
    {
        for (int i = 0, n = _configs.Length; i < n; i++)
        {
            _configs[i].id = i;
        }
    }

    protected abstract K Next();
    protected abstract SpawnState Spawn(K data, float moment);

    private void InitNextMoment()
    {
        _nextMoment += _firstMomentRange.Random();
    }
}
