/*
 * Fence that builds itself stake by stake from pooled stakes and laths along the path, driven by a
 * coroutine that follows the world's moment. OnInstantiate creates both pools, sized from the
 * preset's longest length. OnSpawn sets the sorting, moves the recycler slave to the fence's end
 * and starts the build. OnPush stops any running build and returns every stake and lath to its
 * pool. It is registered as hideable and recycles itself past fromMoment + 0.2.
 */
using System.Collections;
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering;

#pragma warning disable 649

public class GangwayFenceProxy : EnvironmentItem, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.2f;

    [SerializeField] private GangwayFenceInternal.GangwayFencePreset _preset;
    [SerializeField] private SortingGroup _sortingGroup;

    private WorldBuilder _worldBuilder;
    private Transform _recyclerSlaveTransform;
    private ComponentPool<GangwayFenceInternal.GangwayFenceStake> _stakePool;
    private ComponentPool<GangwayFenceInternal.GangwayFenceLath> _lathPool;
    private List<GangwayFenceInternal.GangwayFenceStake> _stakes;
    private List<GangwayFenceInternal.GangwayFenceLath> _laths;
    /// <summary>
    /// Held so OnPush can stop a build that is still running.
    /// </summary>
    private Coroutine _buildCoroutine;

    public void Hide(float fromMoment)
    {
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _worldBuilder = BaseRaceManager.I.worldBuilder;
        _recyclerSlaveTransform = _recyclerSlave.transform;
        
        InitPools();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        _sortingGroup.sortingOrder = _preset.sortingOrder;
        float length = _preset.length;
        AdaptTriggers(length);
        _buildCoroutine = StartCoroutine(BuildCoroutine(length, pathGenerator));
    }

    public override void OnPush()
    {
        base.OnPush();
        // Stopped before Clear, so the coroutine cannot add stakes after the lists are emptied.
        CoroutineUtility.StopCoroutineSafe(this, ref _buildCoroutine);
        Clear();
    }

    private void AdaptTriggers(float length)
    {
        var position = _transform.position;
        // A fence at x 3 with length 10 puts the slave at x 13.
        position.x += length;

        _recyclerSlaveTransform.position = position;
    }

    private IEnumerator BuildCoroutine(float length, BasePathGenerator pathGenerator)
    {
        float stakeGap = _preset.stakeGap;
        int stakeLathRatio = _preset.stakeLathRatio;
        // Rounds up to whole lath spans plus a closing stake. Length 10, gap 1 and ratio 3 give
        // ceil(3.33) = 4 spans, so 4 × 3 + 1 = 13 stakes, and the gap below becomes 10 / 13 ≈
        // 0.77.
        int stakeCount = Mathf.CeilToInt(length / stakeGap / stakeLathRatio) * stakeLathRatio + 1;
        stakeGap = length / stakeCount;

        // Starts at random, then alternates so that successive laths take the top and bottom
        // heights in turn.
        bool offsetFlipFlop = RandomUtility.trueOrFalse;
        var point = (Vector2)_transform.position;
        for (int i = 0; i < stakeCount; i++)
        {
            // Each stake waits until the moment is at least 1 past it: a stake at x 4.5 waits
            // while the moment is below 5.5.
            while (point.x > _worldBuilder.moment + -1.0f)
            {
                yield return null;
            }

            if (!_stakePool.Pop(out var stake))
            {
                stake.Init(_preset);
            }

            _stakes.Add(stake);

            // point is passed by ref, and the y it holds afterwards is lowered by stakeDig.
            pathGenerator.SampleDeep(ref point, true);
            float dig = _preset.stakeDig;
            float angle = _preset.stakeAngle;
            point.y -= dig;

            stake.OnSpawn(point, angle);

            // With ratio 3, laths are spawned at stakes 3, 6, 9 and 12, each joining that stake to
            // the one three back.
            if (i % stakeLathRatio == 0)
            {
                int prevStakeIndex = i - stakeLathRatio;
                if (prevStakeIndex >= 0)
                {
                    var nextStake = stake;
                    var prevStake = _stakes[prevStakeIndex];

                    if (prevStake != nextStake)
                    {
                        var lath = _lathPool.Pop();
                        _laths.Add(lath);

                        float topHelper = offsetFlipFlop ? _preset.lathTopHeight : _preset.lathBottomHeight;
                        offsetFlipFlop = !offsetFlipFlop;
                        lath.OnSpawn(prevStake, nextStake, topHelper);
                    }
                }
            }

            point.x += stakeGap;
        }
    }

    private void Clear()
    {
        for (int i = 0, iLen = _stakes.Count; i < iLen; i++)
        {
            _stakes[i].PushToPool();
        }

        _stakes.ClearIfNotEmpty();

        for (int i = 0, iLen = _laths.Count; i < iLen; i++)
        {
            _laths[i].PushToPool();
        }

        _laths.ClearIfNotEmpty();
    }

    private void InitPools()
    {
        var parent = transform;

        float gap = _preset.stakeGap;
        float length = _preset.lengthRange.max;

        var stakePrefab = _preset.stakePrefab;
        // Max length 12 with gap 1 gives 13 stakes.
        int stakeMaxCount = Mathf.CeilToInt(length / gap) + 1;
        _stakes = new List<GangwayFenceInternal.GangwayFenceStake>(stakeMaxCount);
        _stakePool = new ComponentPool<GangwayFenceInternal.GangwayFenceStake>(stakeMaxCount, stakePrefab, parent);

        foreach (var stake in _stakePool.list)
        {
            stake.Init(_preset);
        }

        var lathPrefab = _preset.lathPrefab;
        int stakeLathRatio = _preset.stakeLathRatio;
        // This is integer division, so 13 / 3 gives 4 before CeilToInt, and the +1 makes 5 laths.
        int lathMaxCount = Mathf.CeilToInt(stakeMaxCount / stakeLathRatio) + 1;
        _laths = new List<GangwayFenceInternal.GangwayFenceLath>(lathMaxCount);
        _lathPool = new ComponentPool<GangwayFenceInternal.GangwayFenceLath>(lathMaxCount, lathPrefab, parent);

        foreach (var lath in _lathPool.list)
        {
            lath.Init(_preset);
        }
    }
}
