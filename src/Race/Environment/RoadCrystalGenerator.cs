/*
 * Generator for rows of crystals. Before the base Init runs, it passes its back and front roots,
 * each with a parent, order and material, to every RoadCrystalProxy config. It also builds the
 * shared RoadCrystalPool once from a shuffled copy of its prefabs.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadCrystalGenerator : IrregularEnvironmentGenerator
	{
		#region Types

		[Serializable]
		public struct Root
		{
			public Transform parent;
			public int order;
			/// <summary>
			/// Applied to every sprite of the crystals spawned under this root.
			/// </summary>
			public Material material;
		}

		#endregion

		[SerializeField] [Tooltip("Per prefab in PoolPrefabs")] private int _poolSize = 25;
		[SerializeField] private Root _backRoot;
		[SerializeField] private Root _frontRoot;
		[SerializeField] private RoadCrystal[] _poolPrefabs;

		private RoadCrystalPool _pool;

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
				// Config items that are not crystal proxies are skipped.
				var proxy = configs[i].item as RoadCrystalProxy;
				if (null != proxy)
				{
					proxy.InitRoots(_backRoot, _frontRoot);
				}
			}
		}

		private void InitPool()
		{
			_pool = UnityAutoSingleton<RoadCrystalPool, UnityAutoSingleton.MortalAspect>.I;

			// Another generator that finds the pool already built reuses it as is.
			if (!_pool.isInited)
			{
				var prefabs = (RoadCrystal[])_poolPrefabs.Clone();
				// Example: _poolSize 25 with 2 prefabs gives 50, and an empty prefab array still
				// gives 1.
				int size = Mathf.Max(1, _poolSize * prefabs.Length);
				prefabs.Shuffle();
				_pool.Init(size, prefabs, transform);
			}
		}

		#endregion
	}
}
