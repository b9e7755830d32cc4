using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.FeathersInternal
{
	/// <summary>
	/// Scene-scoped pool of bird clusters; every cluster gets the quest preset once.
	/// </summary>
	public class BirdClusterPool : UnityAutoSingleton<BirdClusterPool, UnityAutoSingleton.MortalAspect>
	{
		private RandomComponentPool<BaseObstacle> _pool = null;

		/// <summary>
		/// Only the first call builds the pool; later arguments are ignored.
		/// </summary>
		public void Init(int size, BirdCluster[] prefabs, Transform root, FeathersPreset preset)
		{
			if (null == _pool)
			{
				_pool = new RandomComponentPool<BaseObstacle>(size, prefabs, root);
				var list = _pool.list;
				for (int i = 0, count = list.Count; i < count; i++)
				{
					((BirdCluster)list[i]).Init(preset);
				}
			}
		}

		public BirdCluster Pop()
		{
			// Init only fills the pool with BirdCluster prefabs.
			return (BirdCluster)_pool.Pop();
		}
	}
}
