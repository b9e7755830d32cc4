using SC.Pools;
using DALRITRO.Utilities;
using System.Collections.Generic;
using WunderCameraExtra;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BaseObstacle : PoolRecyclable<BaseObstacle>, IObstacle
{
    [SerializeField]
    protected float _generatorOffset;
    [SerializeField]
    [Optional]
    protected BaseObstaclePassTrigger _passTrigger;
    [SerializeField]
    [Optional]
    [FormerlySerializedAs("_wunderCameraZones")]
    protected WunderCameraZone[] _autoWunderCameraZones;
    
    protected Transform _transform;
    protected BasePathGenerator _pathGenerator;
    protected IGroundSurfaceGenerator _surfaceGenerator;
    protected ObstacleCategory _category;

    private PowerupHint[] _powerupHints;

    private static HashSet<BaseObstacle> _all = (new HashSet<BaseObstacle>());

    public abstract bool canGenerate { get; }

    public abstract void OnPassTrigger(ObstaclePassTriggerState state);

    public virtual float length { get { return 0f; } }

    public virtual float generatorOffset { get { return _generatorOffset; } }

    public ObstacleCategory category { get { return _category; } }

    public virtual BaseAppliableSegmentGenerator segmentGenerator { get { return (default); } }

    protected BaseObstacle()
    {
        _category = ObstacleCategory.General;
    }

    protected virtual void Awake()
    {
        _transform = transform;

        InitPassTrigger();
        InitWunderCameraZones();
    }

    protected virtual void OnDestroy()
    {
        _all.Remove(this);
    }

    public override void Recycle()
    {
        base.Recycle();
        RecyclePowerupHints();
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _surfaceGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfaceGenerator;

        _all.Add(this);
        
        InitPowerupHints();
    }

    public override void OnPush()
    {
        _pathGenerator = null;

        SetWunderCameraZonesState(false);
    }

    public static void CancelAllAfter(float fromMoment, bool withSurface = true)
    {
        foreach (var obstacle in _all)
        {
            if (!(obstacle.isInPool) && obstacle._transform.position.x > fromMoment)
            {
                obstacle.Cancel(withSurface);
            }
        }
    }

    public virtual void Cancel(bool withSurface = true)
    {
        if (withSurface)
        {
            ResetSurface();
        }
        CancelWunderCameraZones();

        Recycle();
    }

    protected void ResetSurface()
    {
        var segmentGenerator = this.segmentGenerator;
        if (segmentGenerator && _pathGenerator)
        {
            const float kGenerateAfter = 4;
            var x = _transform.position.x;
            x += segmentGenerator.begin.x - 0.0001f;
            _pathGenerator.DiscardAfter(x);
            _pathGenerator.GenerateTill(x + kGenerateAfter);
            UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.RebuildSurfaceDependents(x);
        }
    }

    public virtual SpawnState CanSpawn(Vector2 point)
    {
        return SpawnState.Ok;
    }

    public virtual void OnSpawn(Vector2 point)
    {
        var segmentGenerator = this.segmentGenerator;
        if (segmentGenerator)
        {
            var offset = segmentGenerator.begin;
            point -= offset;
        }

        _transform.position = point;

        SetWunderCameraZonesState(true);
        TriggerPowerupHints();
    }

    public virtual void OnGenerateSurface(BasePathGenerator pathGenerator, Vector2 point)
    {
        var segmentGenerator = this.segmentGenerator;
        if (segmentGenerator)
        {
            var offset = segmentGenerator.begin;
            point -= offset;

            pathGenerator.Apply(segmentGenerator, point);

            var length = segmentGenerator.length;
            GeneratorHelper.FlattenMasterPathGeneratorsRecursively(pathGenerator, point, length);

            _pathGenerator = pathGenerator;
        }
    }

#if UNITY_EDITOR
    private void OnValidate()
    {
        CheckGeneratorOffset();
}
#endif

    private void CheckGeneratorOffset()
    {
        if (_generatorOffset < (0))
        {
            _generatorOffset = (0);
        }
    }

    private void InitPassTrigger()
    {
        if (null != _passTrigger)
        {
            _passTrigger.Init(this);
        }
    }

    private void InitWunderCameraZones()
    {
        SetWunderCameraZonesState(false);
    }

    private void SetWunderCameraZonesState(bool state)
    {
        for (int i = 0, length = _autoWunderCameraZones.Length; i < length; ++i)
        {
            _autoWunderCameraZones[i].state = (state);
        }
    }

    private void CancelWunderCameraZones()
    {
        for (int i = 0, length = _autoWunderCameraZones.Length; i < length; ++i)
        {
            _autoWunderCameraZones[i].Cancel();
        }
    }

    private void InitPowerupHints()
    {
        _powerupHints = GetComponentsInChildren<PowerupHint>(true);
        for (int i = 0, length = _powerupHints.Length; i < length; ++i)
        {
            _powerupHints[i].Init();
        }
    }

    private void TriggerPowerupHints()
    {
        for (int i = 0, length = _powerupHints.Length; i < length; ++i)
        {
            _powerupHints[i].Trigger();
        }
    }

    private void RecyclePowerupHints()
    {
        for (int i = 0, length = _powerupHints.Length; i < length; ++i)
        {
            _powerupHints[i].Recycle();
        }
    }
}
