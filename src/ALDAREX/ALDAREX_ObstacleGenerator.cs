using System.Collections.Generic;
using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// The final boss's obstacle generator, handed by the crow to its attacks. Besides the usual
	/// picks it places, on request, the spawning obstacle of a given type at a given point. The
	/// configs hold one entry per spawning type that the stage allows.
	/// </summary>
	public partial class ALDAREX_ObstacleGenerator : ObstacleGenerator
	{
		private Dictionary<CrowSpawningObstacleType, int> _spawningIDs;

		/// <summary>
		/// The spawning types that have an entry in the configs.
		/// </summary>
		public IEnumerable<CrowSpawningObstacleType> availableSpawningObstacleTypes
		{
			get
			{
				return GetSpawningIDs().Keys;
			}
		}

		public void SpawnSpawningBox(Vector2 position, CrowSpawningObstacleType type, bool withPassTrigger)
		{
			int id;
			if (!GetSpawningIDs().TryGetValue(type, out id))
			{
				return;
			}

			if (SpawnState.Ok == Spawn(id, position))
			{
				var obstacle = (ICrowSpawningObstacle)_lastObstacle;
				obstacle.SetPassTriggerState(withPassTrigger);
			}
		}

		/// <summary>
		/// Built on first use from the serialized configs, so attacks may ask before Init runs.
		/// </summary>
		private Dictionary<CrowSpawningObstacleType, int> GetSpawningIDs()
		{
			if (null == _spawningIDs)
			{
				_spawningIDs = new Dictionary<CrowSpawningObstacleType, int>();
				foreach (int id in FindIDs<ICrowSpawningObstacle>())
				{
					var obstacle = (ICrowSpawningObstacle)_configs[id].obstacle;
					if (!_spawningIDs.ContainsKey(obstacle.spawningType))
					{
						_spawningIDs.Add(obstacle.spawningType, id);
					}
				}
			}
			return _spawningIDs;
		}
	}
}
