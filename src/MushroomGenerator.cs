/*
 * Spawns mushrooms along the track as Tack advances the moment, placing each one at a randomly
 * spaced moment taken from the preset's period range. Spawned mushrooms come from two component
 * pools, usual and rain, sized from the preset. Which pool is used is chosen at random using the
 * rain ratio. The generator subscribes to the Rain weather's state changes and passes them to
 * every rain mushroom. It can also recycle or resample the surface position of mushrooms at or
 * beyond a given moment.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Weather;

public class MushroomGenerator : BaseMushroomGenerator
{
    private const float kDefaultPredictionLength = 15f;
    private const float kDefaultFirstMoment = 5f;

    [SerializeField]
    [FormerlySerializedAs("_config")]
    private MushroomGeneratorPreset _preset = default;

    [SerializeField]
    private Transform _parent = default;

    [SerializeField]
    private UsualMushroomController _usualMushroomPrefab = default;

    [SerializeField]
    private RainMushroomController _rainMushroomPrefab = default;

    [SerializeField]
    private float _predictionLength = kDefaultPredictionLength;

    [SerializeField]
    private float _firstMoment = kDefaultFirstMoment;

    private ComponentPool<UsualMushroomController> _usualPool;
    private ComponentPool<RainMushroomController> _rainPool;
    /// <summary>
    /// The next moment at which a mushroom should be spawned.
    /// </summary>
    private float _localMoment;

    public override void Init()
    {
        base.Init();

        InitCollections();
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Restarts from the base's _prevMoment instead of catching up on moments that passed while the
    /// generator was disabled.
    /// </summary>
    private void OnEnable()
    {
        _localMoment = _prevMoment;
    }

    /// <summary>
    /// Goes through every pool entry, whether in use or not, and each entry decides for itself by
    /// comparing its x with fromMoment.
    /// </summary>
    public override void HideUsualMushroomsAfter(float fromMoment)
    {
        var list = _usualPool.list;

        for (int i = 0, iCount = list.Count; i < iCount; i++)
        {
            list[i].Hide(fromMoment);
        }
    }

    public override void HideRainyMushroomsAfter(float fromMoment)
    {
        var list = _rainPool.list;

        for (int i = 0, iCount = list.Count; i < iCount; i++)
        {
            list[i].Hide(fromMoment);
        }
    }

    /// <summary>
    /// Active mushrooms at or beyond fromMoment are resampled at their own x so they follow changed
    /// terrain. If sampling fails, the mushroom keeps its old position.
    /// </summary>
    public override void UpdateMushroomPositionsAfter(float fromMoment)
    {
        var usualList = _usualPool.list;

        for (int i = 0, iCount = usualList.Count; i < iCount; i++)
        {
            UsualMushroomController mushroom = usualList[i];

            if (mushroom.isInPool)
            {
                continue;
            }

            float spawnMoment = mushroom.spawnMoment;

            if (spawnMoment >= fromMoment)
            {
                Respawn(mushroom, spawnMoment);
            }
        }

        var rainyList = _rainPool.list;

        for (int i = 0, iCount = rainyList.Count; i < iCount; i++)
        {
            RainMushroomController mushroom = rainyList[i];

            if (mushroom.isInPool)
            {
                continue;
            }

            float spawnMoment = mushroom.spawnMoment;

            if (spawnMoment >= fromMoment)
            {
                Respawn(mushroom, spawnMoment);
            }
        }
    }

    /// <summary>
    /// Example: with _firstMoment 5 and _localMoment 5, a moment of 5.8 and periods of 0.35, 0.4
    /// and 0.38 give spawns at 5, 5.35 and 5.75, then stop at 6.13. The clamp runs before the
    /// enabled check, so no spawn ever happens before _firstMoment.
    /// </summary>
    protected override void Tack(float moment)
    {
        if (moment < _firstMoment)
        {
            return;
        }

        _localMoment = Mathf.Max(_firstMoment, _localMoment);

        if (!isActiveAndEnabled)
        {
            return;
        }

        while (_localMoment <= moment)
        {
            Spawn(_localMoment);

            _localMoment += _preset.period.Random();
        }
    }

    /// <summary>
    /// The pool sizes estimate how many mushrooms fit in the prediction length at the shortest
    /// period, split by rain ratio. With the defaults, 15 / 0.32 = 46.875, which gives 12 usual and
    /// 35 rain. A minimum period of zero or less throws, which also prevents a division by zero.
    /// </summary>
    private void InitCollections()
    {
        float minPeriod = _preset.period.min;
        ThrowIf.Argument.IsLessThanOrEqualTo(minPeriod, 0f, "Can't be less than or equal to zero");

        int usualCount = Mathf.RoundToInt(_predictionLength / minPeriod * (1f - _preset.rainRatio));
        _usualPool = new ComponentPool<UsualMushroomController>(usualCount, _usualMushroomPrefab, _parent);

        int rainCount = Mathf.RoundToInt(_predictionLength / minPeriod * _preset.rainRatio);
        _rainPool = new ComponentPool<RainMushroomController>(rainCount, _rainMushroomPrefab, _parent);
    }

    private void Respawn(IMushroomController mushroom, float spawnMoment)
    {
        if (MushroomHelper.SampleSurface(spawnMoment, _preset.slopeRange, out Vector2 point))
        {
            mushroom.Spawn(point);
        }
    }

    private void Spawn(float moment)
    {
        if (MushroomHelper.SampleSurface(moment, _preset.slopeRange, out Vector2 point))
        {
            Spawn(point);
        }
    }

    private void Spawn(Vector2 point)
    {
        IMushroomController mushroom;

        // Uses the rain pool when GetLucky succeeds with rainRatio, and the usual pool otherwise.
        if (RandomUtility.GetLucky(_preset.rainRatio))
        {
            _rainPool.Pop(out RainMushroomController rain);
            mushroom = rain;
        }
        else
        {
            _usualPool.Pop(out UsualMushroomController usual);
            mushroom = usual;
        }

        mushroom.Spawn(point);
    }

    /// <summary>
    /// Subscribes only when the weather controller returns a Rain for the Rain type.
    /// </summary>
    private void Subscribe()
    {
        var rain = BaseRaceManager.I.weatherController.Get(WeatherType.Rain) as Rain;

        if (rain != null)
        {
            rain.onStateChange += OnRainStateChanged;
        }
    }

    private void Unsubscribe()
    {
        // Skipped once the race manager is destroyed, so it is not accessed during teardown.
        if (!BaseRaceManager.isDestroyed)
        {
            var rain = BaseRaceManager.I.weatherController.Get(WeatherType.Rain) as Rain;

            if (rain != null)
            {
                rain.onStateChange -= OnRainStateChanged;
            }
        }
    }

    /// <summary>
    /// Pooled mushrooms ignore the Appear or Disappear this triggers, but they keep the flag, which
    /// later decides where they spawn.
    /// </summary>
    private void OnRainStateChanged(bool isRaining)
    {
        var list = _rainPool.list;

        for (int i = 0, iCount = list.Count; i < iCount; i++)
        {
            list[i].isRain = isRaining;
        }
    }
}
