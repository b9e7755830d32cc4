/*
 * Generator for rows of bushes. Before the base Init runs, it hands its back and front roots to
 * every RoadBushProxy config. It also makes sure the shared RoadBushPool has been built from a
 * shuffled copy of its prefabs.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadBushGenerator : IrregularEnvironmentGenerator
	{
		#region Types

		/// <summary>
		/// Parent transform and sorting order for one depth layer of bushes.
		/// </summary>
		[Serializable]
		public struct Root
		{
			public Transform parent;
			public int order;
		}

		#endregion

		[SerializeField] [Tooltip("Per prefab in PoolPrefabs")] private int _poolSize = 25;
		[SerializeField] private Root _backRoot;
		[SerializeField] private Root _frontRoot;
		[SerializeField] private RoadBush[] _poolPrefabs;

		private RoadBushPool _pool;

		public override void Init()
		{
			InitPrefabs();
			InitPool();
			base.Init();
		}

		#region Private methods

		private void InitPrefabs()
		{
			var configs = _configs;
			for (int i = 0, imax = configs.Length; i < imax; i++)
			{
				// Config items that are not bush proxies are skipped.
				var proxy = configs[i].item as RoadBushProxy;
				if (null != proxy)
				{
					proxy.InitRoots(_backRoot, _frontRoot);
				}
			}
		}

		private void InitPool()
		{
			_pool = UnityAutoSingleton<RoadBushPool, UnityAutoSingleton.MortalAspect>.I;

			// Only the first generator to find the pool uninitialized builds it; later ones reuse
			// it as is.
			if (!_pool.isInited)
			{
				var prefabs = (RoadBush[])_poolPrefabs.Clone();
				// Example: _poolSize 25 with 4 prefabs gives 100, and an empty prefab array still
				// gives 1.
				int size = Mathf.Max(1, _poolSize * prefabs.Length);
				prefabs.Shuffle();
				_pool.Init(size, prefabs, transform);
			}
		}

		#endregion
	}
}
