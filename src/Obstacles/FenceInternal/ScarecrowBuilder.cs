/*
 * Places the preset's number of scarecrows along a fence stretch, drawing them from a scene-wide
 * pool. The first builder to initialise fills that pool from a shuffled copy of the prefab list.
 * Build splits the length into slots and drops one scarecrow at a random spot inside every other
 * slot, snapping it to the surface. Recycle returns all of them to the pool and clears the list.
 */
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class ScarecrowBuilder : MonoBehaviour
{
    #region Fields
    private Transform _transform = null;
    private Transform _obstacleParent = null;
    private FenceObstaclePreset _preset = null;
    private BasePathGenerator _surfacePathGenerator = null;
    private List<Scarecrow> _scarecrows = null;
    private ScarecrowPool _pool = null;
    #endregion


    #region Methods
    public void Init(FenceObstaclePreset preset, Transform obstacleParent)
    {
        _preset = preset;
        _transform = transform;
        _obstacleParent = obstacleParent;
        _surfacePathGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfacePathGenerator;
        InitPool();
    }

    public void Recycle()
    {
        for (int i = 0, count = _scarecrows.Count; i < count; ++i)
            _scarecrows[i].PushToPool();

        _scarecrows.ClearIfNotEmpty();
    }

    public void Build(float length)
    {
        var point = (Vector2)_transform.position;

        int scarecrowCount = _preset.scarecrowCount;

        if (scarecrowCount > 0)
        {
            // With 3 scarecrows the length is cut into 5 units, and scarecrows land in units 0, 2
            // and 4, leaving one empty unit between neighbours.
            int unitCount = scarecrowCount * 2 - 1;
            float unitLength = length / unitCount;

            for (int i = 0; i < scarecrowCount; ++i)
            {
                float lastPointX = point.x;

                float randomOffsetX = Random.Range(0, unitLength);
                point.x += randomOffsetX;

                if (!_pool.Pop(out var scarecrow, _transform))
                    scarecrow.Init(_preset);

                _scarecrows.Add(scarecrow);

                var angle = _preset.scarecrowAngleRange.Random();

                _surfacePathGenerator.SampleDeep(ref point, true);

                scarecrow.OnSpawn(point, angle);

                // Next scarecrow position: skip one unit
                point.x = lastPointX + unitLength * 2;
            }
        }
    }

    private void InitPool()
    {
        var prefabs = _preset.scarecrowPrefabs;
        // The pool holds at least one instance per prefab.
        int size = Mathf.Max(prefabs.Length, _preset.scarecrowPoolSize);
        _pool = UnityAutoSingleton<ScarecrowPool, UnityAutoSingleton.MortalAspect>.I;
        _scarecrows = new List<Scarecrow>(size);
        
        if (!_pool.isInited)
        {
            // The shuffle runs on a copy, so the preset's own prefab order stays untouched.
            var originalPrefabs = (Scarecrow[])prefabs.Clone();
            originalPrefabs.Shuffle();
            _pool.Init(size, originalPrefabs, _obstacleParent);

            foreach (var scarecrow in _pool.list)
                scarecrow.Init(_preset);
        }
    }
    #endregion
}

}
