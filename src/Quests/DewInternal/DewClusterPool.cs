using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.DewInternal
{
	/// <summary>
	/// Scene-scoped pool of dew clusters.
	/// </summary>
	public class DewClusterPool : UnityAutoSingleton<DewClusterPool, UnityAutoSingleton.MortalAspect>
	{
		private RandomComponentPool<BaseObstacle> _pool = null;

		/// <summary>
		/// Only the first call builds the pool; later arguments are ignored.
		/// </summary>
		public void Init(int size, DewCluster[] prefabs, Transform root)
		{
			if (null == _pool)
			{
				_pool = new RandomComponentPool<BaseObstacle>(size, prefabs, root);
			}
		}

		public DewCluster Pop()
		{
			// Init only fills the pool with DewCluster prefabs.
			return (DewCluster)_pool.Pop();
		}
	}
}
