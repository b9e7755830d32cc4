/*
 * Fills a fence stretch with a row of pooled vegetables, each snapped to the surface and spaced by
 * its area times a random preset factor. All vegetables share one hit callback, so the first
 * vehicle hit on any of them disables damage on the whole row. It then notifies the owner given to
 * Init. The scene-wide pool is created from a shuffled copy of the prefabs, but only by the first
 * builder to initialise.
 */
using System;
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class VegetableBuilder : MonoBehaviour
{
	#region Fields
	private Transform _transform = null;
	private Transform _obstacleParent = null;
	private FenceObstaclePreset _preset = null;
	private BasePathGenerator _surfacePathGenerator = null;
	private List<Vegetable> _vegetables = null;
	private VegetablePool _pool = null;
	private Action _onVehicleHit = null;

	private const int kMaxUnitCount = 40;
	#endregion


	#region Methods	
	public void Init(FenceObstaclePreset preset, Transform obstacleParent, Action onVehicleHit)
	{
		_preset = preset;
        _transform = transform;
		_onVehicleHit = onVehicleHit;
		_obstacleParent = obstacleParent;
		_surfacePathGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfacePathGenerator;
		InitPool();
	}

    public void Recycle()
    {
        for (int i = 0, count = _vegetables.Count; i < count; ++i)
            _vegetables[i].PushToPool();

		_vegetables.ClearIfNotEmpty();
    }

    public void Build(float length)
    {
        var point = (Vector2)_transform.position;
        float xLim = point.x + length;

		int vegetableStartOrder = _preset.vegetableStartOrder;
		int vegetableOrderCount = _preset.vegetableOrderCount;
		int localOrder = 1;

        // The loop stops at the end of the length or after 40 vegetables per unit of length,
        // whichever comes first; a length of 2.5 allows at most 100.
        for (int i = 0, maxBushCount = Mathf.CeilToInt(kMaxUnitCount * length); point.x < xLim && i < maxBushCount; ++i)
        {
            var vegetable = _pool.Pop(_transform);
			_vegetables.Add(vegetable);
            _surfacePathGenerator.SampleDeep(ref point, true);
            // localOrder cycles through 1..vegetableOrderCount starting from the value after 1;
            // with a count of 3, the sequence runs 2, 3, 1, 2, 3, 1.
            localOrder = localOrder % vegetableOrderCount + 1;
			vegetable.OnSpawn(point, vegetableStartOrder, localOrder, OnVehicleHit);
            point.x += vegetable.area * _preset.vegetableAreaFactorRange.Random();
        }
    }

	private void OnVehicleHit()
	{
		for (int i = 0, count = _vegetables.Count; i < count; ++i)
			_vegetables[i].DisableDamager();

		_onVehicleHit.InvokeSafe();
	}

	private void InitPool()
	{
		var prefabs = _preset.vegetablePrefabs;
		int size = Mathf.Max(prefabs.Length, _preset.vegetablePoolSize);
		_pool = UnityAutoSingleton<VegetablePool, UnityAutoSingleton.MortalAspect>.I;
		_vegetables = new List<Vegetable>(size);
		
		if (!_pool.isInited)
		{
			var originalPrefabs = (Vegetable[])prefabs.Clone();
			originalPrefabs.Shuffle();
			_pool.Init(size, originalPrefabs, _obstacleParent);
		}
	}
	#endregion
}

}
