/*
 * Singleton pool of road crystals. The first Init builds it, later calls change nothing, and Pop
 * needs Init first.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadCrystalPool : UnityAutoSingleton<RoadCrystalPool, UnityAutoSingleton.MortalAspect>
	{
		private RandomComponentRootPool<RoadCrystal> _pool;

		/// <summary>
		/// Lets generators check whether the pool exists before building it.
		/// </summary>
		public bool isInited { get { return null != _pool; } }

		#region Public methods

		public void Init(int size, RoadCrystal[] prefabs, Transform root)
		{
			if (null == _pool)
			{
				_pool = new RandomComponentRootPool<RoadCrystal>(size, prefabs, root);
			}
		}

		public RoadCrystal Pop(Transform parent)
		{
			return _pool.Pop(parent);
		}

		#endregion
	}
}
