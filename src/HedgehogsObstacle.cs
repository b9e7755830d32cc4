/*
 * Lays out a row of pooled hedgehog damagers along x on every spawn, then drives them through a
 * stop-and-rerun cycle. A trigger attached to the first hedgehog starts a coroutine that stops
 * each hedgehog in turn. If the vehicle later crashes while the obstacle is out of the pool, a
 * second coroutine waits for that stopping pass to finish and starts them running again. The pass
 * trigger and recycler follow the last hedgehog, and the laid-out length extends generatorOffset.
 * The pool is built once in OnInstantiate, OnPop subscribes to vehicle state changes, and OnPush
 * stops both coroutines, returns the hedgehogs and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Obstacles.HedgehogsInternal;
using DALRITRO.Utilities;


public class HedgehogsObstacle : BaseUsualObstacle
{
    [SerializeField] HedgehogDamager _prefab = default;
    [SerializeField] HedgehogsObstaclePreset _preset = default;
    [SerializeField] BaseVibrationPreset _vibrationPreset = default;
    [Space]
    [SerializeField] HedgehogVehicleTrigger _trigger = default;
    [SerializeField] Transform _hedgehogsRoot = default;

    GameObject _gameObject;
    Transform _triggerTransform;
    Transform _passTriggerTransform;
    Transform _recyclerSlaveTransform;

    ComponentPool<HedgehogDamager> _pool;
    List<HedgehogDamager> _hedgehogs;

    Coroutine _hopCoroutine;
    Coroutine _runCoroutine;

    BaseVehicleController _vehicle;

    /// <summary>
    /// Sum of every hedgehog's step in the last SpawnHedgehogs, including the gap after the last
    /// one; generatorOffset reads it.
    /// </summary>
    float _length;

    /// <summary>
    /// True while the row is running. HopCoroutine clears it after the last hedgehog stops, and
    /// RerunCoroutine waits for that before restarting the row.
    /// </summary>
    bool _areRunning;


    public override UsualObstacleType type { get { return UsualObstacleType.Hedgehog; } }
    public override float generatorOffset { get { return base.generatorOffset + _length; } }


    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;
        _triggerTransform = _trigger.transform;
        _passTriggerTransform = _passTrigger.transform;
        _recyclerSlaveTransform = _recyclerSlave.transform;

        _vehicle = BaseRaceManager.I.vehicle;

        _trigger.Init(OnVehicleTrigger);

        InitPool();
    }

    public override void OnPush()
    {
        base.OnPush();

        _gameObject.SetActive(false);

        CoroutineUtility.StopCoroutineSafe(this, ref _hopCoroutine);
        CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);

        PushHedgehogsToPool();

        UnsubscribeVehicle();
    }

    public override void OnPop()
    {
        base.OnPop();

        SubscribeVehicle();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _gameObject.SetActive(true);

        _trigger.state = true;

        // HopHedgehogs starts only while this field is null, and HopCoroutine never clears it, so
        // resetting it here allows exactly one hop per spawn.
        _hopCoroutine = null;

        SpawnHedgehogs();
    }

    protected void HopHedgehogs()
    {
        if (null == _hopCoroutine)
            _hopCoroutine = StartCoroutine(HopCoroutine());
    }

    void SpawnHedgehogs()
    {
        _length = 0f;

        var position = Vector2.zero;
        var gap = _preset.gap;
        var count = _preset.count;
        for (int iHedgehog = 0; iHedgehog < count; ++iHedgehog)
        {
            var size = _preset.size;

            var hedgehog = _pool.Pop();

            _hedgehogs.Add(hedgehog);

            hedgehog.Spawn(position, size);
            hedgehog.Run();

            // Each hedgehog advances the next spawn position by its scaled size plus the gap. For
            // example, size 2 and gap 0.5 give a step of 0.94, so three hedgehogs sit at x 0, 0.94
            // and 1.88 and _length ends at 2.82.
            float length = size * 0.22f + gap;

            position.x += length;
            _length += length;

            // The start trigger rides on the first hedgehog, so the hop begins when the vehicle
            // reaches the front of the row.
            if (0 == iHedgehog)
            {
                var hedgehogTransform = hedgehog.transform;
                _triggerTransform.SetParent(hedgehogTransform, true);
                _triggerTransform.localPosition = Vector3.zero;
            }
            if (count - 1 == iHedgehog)
            {
                var hedgehogTransform = hedgehog.transform;
                _passTriggerTransform.SetParent(hedgehogTransform, true);
                _passTriggerTransform.localPosition = Vector3.zero;
                _recyclerSlaveTransform.position = hedgehogTransform.position;
            }
        }

        // With a count of zero the row is never marked running, so a rerun would not wait on it.
        if (count > 0)
            _areRunning = true;
    }

    void PushHedgehogsToPool()
    {
        for (int i = 0, n = _hedgehogs.Count; i < n; ++i)
            _hedgehogs[i].PushToPool();

        _hedgehogs.ClearIfNotEmpty();
    }

    void DisableAllDamagers()
    {
        for (int i = 0, n = _hedgehogs.Count; i < n; ++i)
            _hedgehogs[i].DisableDamager();
    }

    /// <summary>
    /// Stops the hedgehogs front to back, waiting hopDelay after each one, including after the
    /// last.
    /// </summary>
    IEnumerator HopCoroutine()
    {
        var delay = _preset.hopDelay;

        for (int i = 0, n = _hedgehogs.Count; i < n; ++i)
        {
            _hedgehogs[i].Stop();

            yield return new WaitForSeconds(delay);
        }

        _areRunning = false;
    }

    /// <summary>
    /// Polls every frame until the hop pass has cleared _areRunning, then restarts the hedgehogs
    /// front to back with runDelay spacing.
    /// </summary>
    IEnumerator RerunCoroutine()
    {
        while (_areRunning)
            yield return null;

        yield return new WaitForSeconds(_preset.runStartDelay);

        var delay = _preset.runDelay;

        for (int i = 0, n = _hedgehogs.Count; i < n; ++i)
        {
            _hedgehogs[i].Run();

            yield return new WaitForSeconds(delay);
        }

        _areRunning = true;
    }

    void OnVehicleTrigger()
    {
        // The trigger is switched off before hopping so that later contacts during this spawn are
        // ignored.
        _trigger.state = false;
        HopHedgehogs();
    }

    void OnVehicleHit()
    {
        PassTriggerHelper.SetFailureIfRequired(ref _passState);

        DisableAllDamagers();

        Vibrate();
    }

    void Vibrate()
    {
        if (null != _vibrationPreset)
            VibrationHelper.Vibrate(_vibrationPreset);
    }

    /// <summary>
    /// The pool and the list are both sized to countRange.max, and each pooled damager is wired to
    /// OnVehicleHit once here. SpawnHedgehogs then pops _preset.count of them.
    /// </summary>
    void InitPool()
    {
        var maxCount = _preset.countRange.max;

        _hedgehogs = new List<HedgehogDamager>(maxCount);
        _pool = new ComponentPool<HedgehogDamager>(maxCount, _prefab, _hedgehogsRoot);

        var list = _pool.list;
        for (int i = 0; i < maxCount; ++i)
            list[i].Init(OnVehicleHit, _preset);
    }

    void OnVehicleStateChanged(VehicleState state)
    {
        if (VehicleState.Crashed == state)
        {
            // A crash seen while the obstacle sits in the pool starts nothing.
            if (!isInPool)
                _runCoroutine = StartCoroutine(RerunCoroutine());
        }
    }

    void SubscribeVehicle()
    {
        _vehicle.onStateChanged += OnVehicleStateChanged;
    }

    void UnsubscribeVehicle()
    {
        _vehicle.onStateChanged -= OnVehicleStateChanged;
    }
}
