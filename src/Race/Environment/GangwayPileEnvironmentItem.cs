/*
 * Schedules gangway piles along the master path. Each spawn request asks the master path generator
 * for its next end point from the current moment. A pile proxy spawns only when that point lies
 * within the step range ahead. Spawned x positions feed back into scheduling, so the next moment
 * never falls at or before the last pile.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	[System.Serializable]
	public class GangwayPileProxyConfigList : BasePoolableGeneratableConfigList<GangwayPileProxy, GangwayPileProxyConfig>
	{

	}

	public class GangwayPileEnvironmentGenerator : BaseInstantGenerator<
		GangwayPileProxy,
		GangwayPileProxyConfig,
		GangwayPileProxyConfigList, 
		int>, IEnvironmentGenerator
	{
		[SerializeField] private FloatRange _stepRange = new FloatRange(0.5f, 1f);
		[SerializeField] private BasePathGenerator _masterPathGenerator;

		private float _lastMoment = 0;

		protected override float momentOffset { get { return -1; } }

		protected override Transform GetSpawnParent(GangwayPileProxyConfig config)
		{
			return config.spawnParent;
		}

		/// <summary>
		/// With a single config the probability roll is skipped and index 0 is used.
		/// </summary>
		protected override int Next()
		{
			if (_configs.Length == 1)
			{
				return 0;
			}
			return RandomUtility.GetIndexByProbabilities(_configs);
		}

		protected override SpawnState Spawn(int id, float moment)
		{
			var pool = _pools[id];
			var prefab = pool.prefab;
			// Example: moment 5 and an end point at x 5.7 give an offset of 0.7, inside the
			// default 0.5–1 range, so a pile spawns there; an offset of 1.3 returns Keep instead.
			var point = new Vector2(moment, 0);
			_masterPathGenerator.GetNextEndPoint(ref point, true);
			var offset = point.x - moment;
			if (_stepRange.Contains(offset))
			{
				_lastMoment = point.x;
				var item = pool.Pop();
				item.OnSpawn(point);

				return SpawnState.Ok;
			}
			return SpawnState.Keep;
		}

		protected override void HandleSpawnState(SpawnState state, int data)
		{
			// Ok, Keep and Drop all advance the moment, and Keep also stores the id in _keptData;
			// Replace leaves the moment unchanged.
			switch (state)
			{
				case SpawnState.Ok:
					SetNextMoment();
					break;
				case SpawnState.Keep:
					SetNextMoment();
					_keptData = data;
					break;
				case SpawnState.Drop:
					SetNextMoment();
					break;
				case SpawnState.Replace:
					break;
			}

			_prevState = state;
		}

		protected override void SetNextMoment()
		{
			base.SetNextMoment();
			// Forces the next moment just past the last spawned x: a last pile at 10 and a base
			// result of 9.8 give 10.001.
			_nextMoment = Mathf.Max(_nextMoment, _lastMoment + 0.001f);
		}
	}
}
