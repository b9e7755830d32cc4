/*
 * Wall slice made of pooled rocks laid out in rows, one row per preset rock group. In each row,
 * rocks step along x from the spawn point, and each rock's y comes from the shared path generator.
 * Rows stack upward by their smallest rock size. Pushing the slice deactivates it and returns all
 * its rocks to the pool. _lastSortOrder persists across spawns, so sort orders keep cycling from
 * one spawn to the next.
 */
using UnityEngine;
using DALRITRO.Utilities;


public class WallBlockRockCluster : BaseEnvironmentSurfaceSlice
{
	const float kOverlap = -0.001f;
	[SerializeField] protected WallBlockRockClusterPreset _preset;
	[SerializeField] WallBlockRockSharedData _sharedData;

	GameObject _gameObject;

	ComponentPool<WallBlockRock> _rockPool;

	int _lastSortOrder;



	public override float offset => _preset.width + kOverlap;


	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_gameObject = gameObject;
		InitPool();
	}

	public override void OnPop()
	{
		base.OnPop();
		_gameObject.SetActive(true);
	}

	public override void OnPush()
	{
		base.OnPush();
		_gameObject.SetActive(false);
		ClearRocks();
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		SpawnRocks(point);
	}


	void SpawnRocks(Vector2 point)
	{
		var offsetY = 0f;
		var groupOffsetXMax = offset;
		var rockOffsetX = point.x;
		// Clamped at zero, so an overlap factor above 1 stacks a row's rocks at one x instead of
		// stepping backward.
		var rockOverlappingFactor = Mathf.Max(0, 1 - _preset.rockOverlapFactor);
		var heightOffsetFactor = _preset.offsetFactor;
		var rockGroups = _preset.rockGroups;
		var pathGenerator = _sharedData.pathGenerator;
		var orderRange = _preset.sortOrderRange;
		// Steps the sort order by one, wrapped by Repeat.
		var orderInt = 1;

		for (int j = 0, jmax = rockGroups.Length; j < jmax; ++j)
		{
			var count = rockGroups[j].count;
			// For example, offset 1.0 and count 4 give rock sizes drawn from 0.25 to 0.375.
			var groupOffsetXMin = groupOffsetXMax / count;
			var groupOffsetXMax0 = groupOffsetXMin * 1.5f;
			var rockOffsetX0 = rockOffsetX;
			var groupHeight = float.MaxValue;
			// Zero for the first row, so that row gets no random lift, and it grows with later
			// rows.
			var groupHeightFactor = (float)j / jmax * heightOffsetFactor;

			for (int r = 0; r < count; ++r)
			{
				_lastSortOrder = orderRange.Repeat(_lastSortOrder + orderInt);
				var rock = _rockPool.Pop();
				var sprite = _preset.sprite;
				var rockOffsetXMax = Random.Range(groupOffsetXMin, groupOffsetXMax0);
				var position = new Vector2(rockOffsetX0, 0);
				pathGenerator.SampleDeep(ref position, true);
				position.y += offsetY + Random.Range(0, rockOffsetXMax) * groupHeightFactor;
				rock.Setup(sprite, position, rockOffsetXMax, _lastSortOrder);
				// The smallest rock in the row sets how far the next row is raised.
				groupHeight = Mathf.Min(groupHeight, rockOffsetXMax);
				rockOffsetX0 += rockOffsetXMax * rockOverlappingFactor;
			}

			offsetY += groupHeight;
		}
	}

	void InitPool()
	{
		var count = _preset.poolSize;
		var prefab = _preset.rockPrefab;
		_rockPool = new ComponentPool<WallBlockRock>(count, prefab, transform);
	}

	void ClearRocks()
	{
		_rockPool.PushAll();
	}
}
