/*
 * Base for pooled wall-split decorations. On instantiation it initializes the child walls and
 * landslides with the subclass preset, registers the child parallax layers with the race camera
 * and stores their local positions. Each pop restores those positions, activates the object and
 * raises a static count of live instances; each push or destroy lowers that count, but not below
 * zero. On spawn, each layer is shifted by its parallax offset for the center point, the shared
 * wall and deco generators get off and on state points, and the rocks are re-randomized.
 */
using Decorations.WallSplit;
using JetBrains.Annotations;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public abstract class BaseWallSplitDecoration : BaseDecoration
{
    [Header("Points"), SerializeField]
    private Transform _center;

    [SerializeField]
    private Transform _wallOn;

    [SerializeField]
    private Transform _wallOff;

    [SerializeField]
    private Transform _decoOn;

    [SerializeField]
    private Transform _decoOff;

    [Header("Data"), SerializeField]
    private WallSplitSharedData _sharedData;

    protected GameObject _gameObject;

    protected WunderCameraParallaxLayer[] _layers;

    protected Vector3[] _layersPositions;

    /// <summary>
    /// Shared by every subclass; isAnyActive is true while it is above zero.
    /// </summary>
    protected static int _popCount;

    protected WallSplitWall[] _walls;

    protected WallSplitLandslide[] _landslides;

    protected abstract BaseWallSplitDecorationPreset basePreset { get; }

    public static bool isAnyActive => _popCount > 0;

    /// <summary>
    /// The guard keeps the shared counter at zero or above.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (_popCount > 0)
        {
            _popCount--;
        }
    }

    public override void InitPrefab()
    {

    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        InitRocks();
        InitParallax();
        // Must run after InitParallax, because it reads the _layers array that call fills.
        StoreLayersPositions();
    }

    public override void OnPop()
    {
        base.OnPop();
        // Undoes the X shifts AdaptLayers made on the previous spawn, so the offsets do not pile
        // up across pool reuses.
        RestoreLayersPositions();
        _gameObject.SetActive(true);
        _popCount++;
    }

    public override void OnPush()
    {
        base.OnPush();
        _gameObject.SetActive(false);
        if (_popCount > 0)
        {
            _popCount--;
        }
    }

    public override void OnSpawn(Vector3 point)
    {
        base.OnSpawn(point);
        AdaptLayers();
        Randomize();
    }

    private void AdaptLayers()
    {
        // Each layer's world X is increased by the offset its parallax layer reports for the
        // center's world X.
        var maxX = _center.position.x;
        for (int i = 0, count = _layers.Length; i < count; i++)
        {
            var layer = _layers[i];
            var layerTransform = layer.transform;
            var extraOffset = layer.GetParallaxOffsetX(maxX);
            var pos = layerTransform.position;
            pos.x += extraOffset;
            layerTransform.position = pos;
        }
        ScheduleGeneratorsToggling();
    }

    private void ScheduleGeneratorsToggling()
    {
        var wallGenerators = _sharedData.wallGenerators;
        for (int i = 0, count = wallGenerators.Length; i < count; i++)
        {
            var generator = wallGenerators[i];
            // Each wall generator gets an off point at _wallOff and an on point at _wallOn. Points
            // are added on every spawn, so each wall split adds its own pair.
            generator.AddStatePoint(_wallOff, false);
            generator.AddStatePoint(_wallOn, true);
        }
        var decoGenerators = _sharedData.decoGenerators;
        for (int i = 0, count = decoGenerators.Length; i < count; i++)
        {
            var generator = decoGenerators[i];
            generator.AddStatePoint(_decoOff, false);
            generator.AddStatePoint(_decoOn, true);
        }
    }

    private void StoreLayersPositions()
    {
        var count = _layers.Length;
        _layersPositions = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            var layerTransform = _layers[i].transform;
            _layersPositions[i] = layerTransform.localPosition;
        }
    }

    private void RestoreLayersPositions()
    {
        for (int i = 0, count = _layers.Length; i < count; i++)
        {
            _layers[i].transform.localPosition = _layersPositions[i];
        }
    }

    private void InitParallax()
    {
        // Layers are added to the race camera's parallax once per instance, from OnInstantiate.
        var parallax = UnitySemiSingleton<BaseRaceManager>.I.camera.parallax;
        _layers = GetComponentsInChildren<WunderCameraParallaxLayer>();
        foreach (var layer in _layers)
        {
            parallax.Add(layer);
        }
    }

    private void InitRocks()
    {
        // Walls and landslides all receive the same preset, taken from the subclass's basePreset.
        var preset = basePreset;
        _walls = GetComponentsInChildren<WallSplitWall>();
        for (int i = 0, count = _walls.Length; i < count; i++)
        {
            _walls[i].Init(preset);
        }
        _landslides = GetComponentsInChildren<WallSplitLandslide>();
        for (int i = 0, count = _landslides.Length; i < count; i++)
        {
            _landslides[i].Init(preset);
        }
    }

    private void Randomize()
    {
        for (int i = 0, count = _walls.Length; i < count; i++)
        {
            _walls[i].Randomize();
        }
        for (int i = 0, count = _landslides.Length; i < count; i++)
        {
            _landslides[i].Randomize();
        }
    }
}
