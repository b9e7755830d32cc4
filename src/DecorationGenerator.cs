/*
 * Generator that spawns pooled decorations along the race. Each step picks a config index by
 * probability and computes a parallax-corrected height for the spawn X. It pops and spawns a
 * decoration only if the decoration accepts the surface sampled at that X. Otherwise the index is
 * kept and the moment is rewound, so the same pick is retried. Init prepares the prefabs, a
 * contact filter for all surface layers, the optional path generator, and one parallax layer per
 * config, found from that config's spawn parent.
 */
using Race.Consts;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public class DecorationGenerator : BaseInstantGenerator<BaseDecoration, DecorationConfig, DecorationConfigList, int>
{
    [SerializeField]
    protected Transform _spawnParent;

    [SerializeField]
    protected BasePathGenerator _pathGenerator;

    protected ContactFilter2D _contactFilter;

    protected WunderCameraParallaxLayer[] _parallaxLayers;

    protected override float momentOffset => -1;

    public override void Init()
    {
        base.Init();
        InitPrefabs();
        InitContactFilter();
        InitPathGenerator();
        InitParallaxLayers();
    }

    /// <summary>
    /// A config's own parent wins; the generator-wide parent is used when it is null.
    /// </summary>
    protected override Transform GetSpawnParent(DecorationConfig config)
    {
        var parent = config.spawnParent;
        if (parent != null)
        {
            return parent;
        }
        return _spawnParent;
    }

    protected override void Tack(float moment)
    {
        base.Tack(moment);
        // The path generator is optional; when present it is ticked with the same moment.
        if (null != _pathGenerator)
        {
            _pathGenerator.Tick(moment);
        }
    }

    protected override SpawnState Spawn(int id, float moment)
    {
        var pool = _pools[id];
        var decorationPrefab = pool.prefab;
        var parallaxLayer = _parallaxLayers[id];
        var deadZone = decorationPrefab.cameraDeadZone;
        // Y starts at zero and is filled in by GetParallaxedHeight through the ref parameter.
        var point = new Vector2(moment, 0);
        var parallaxFactor = decorationPrefab.parallaxCompensationFactor;
        GeneratorHelper.GetParallaxedHeight(parallaxLayer, _pathGenerator, ref point, deadZone, parallaxFactor);
        var hasSurface = CheckSurface(decorationPrefab, moment);
        if (hasSurface)
        {
            var decorationInstance = pool.Pop();
            decorationInstance.OnSpawn(point);
            return SpawnState.Ok;
        }
        // When the surface is rejected, Keep makes HandleSpawnState store the id and go back to
        // the previous moment.
        return SpawnState.Keep;
    }

    protected override int Next()
    {
        // With a single config, no random draw is needed.
        if (_configs.Length == 1)
        {
            return 0;
        }
        return RandomUtility.GetIndexByProbabilities(_configs);
    }

    protected override void HandleSpawnState(SpawnState state, int data)
    {
        switch (state)
        {
            case SpawnState.Ok:
            // Ok and Drop both move on to a newly scheduled moment.
            case SpawnState.Drop:
                SetNextMoment();
                break;

            case SpawnState.Replace:
                // Replace retries at the previous moment without keeping the data.
                _nextMoment = _prevMoment;
                break;

            case SpawnState.Keep:
                _keptData = data;
                _nextMoment = _prevMoment;
                break;
        }
        _prevState = state;
    }

    private bool SampleSurface(BaseDecoration decoration, float moment, out Vector2 point)
    {
        point = new Vector2(moment, 0);
        // Samples with the surface contact filter. When nothing is hit, the surface stays null and
        // CanSpawn decides whether a null surface is accepted.
        var grounded = SurfaceHelper.Sample(ref point, out var hit, _contactFilter, true);
        BaseSurface surface = null;
        if (grounded)
        {
            surface = BaseSurface.Get(hit.collider);
        }
        var hasSurface = decoration.CanSpawn(surface);
        return hasSurface;
    }

    private bool CheckSurface(BaseDecoration decoration, float moment)
    {
        return SampleSurface(decoration, moment, out _);
    }

    protected void InitParallaxLayers()
    {
        var configsCount = _configs.Length;
        _parallaxLayers = new WunderCameraParallaxLayer[configsCount];
        for (int i = 0; i < configsCount; i++)
        {
            var config = _configs[i];
            var spawnParent = GetSpawnParent(config);
            // The layer is looked up on the spawn parent or its ancestors; its index matches the
            // config index that Spawn uses.
            var layer = spawnParent.GetComponentInParent<WunderCameraParallaxLayer>();
            _parallaxLayers[i] = layer;
        }
    }

    private void InitContactFilter()
    {
        _contactFilter = new ContactFilter2D
        {
            useTriggers = true,
            useLayerMask = true,
            layerMask = LayerMasks.AllSurface
        };
    }

    private void InitPrefabs()
    {
        for (int i = 0, count = _configs.Length; i < count; i++)
        {
            var config = _configs[i];
            var decoration = config.generatable;
            // Configs without a prefab are skipped.
            if (null != decoration)
            {
                decoration.InitPrefab();
            }
        }
    }

    private void InitPathGenerator()
    {
        if (null != _pathGenerator)
        {
            _pathGenerator.Init();
        }
    }
}
