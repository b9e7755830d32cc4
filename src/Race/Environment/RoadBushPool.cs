/*
 * Singleton pool of road bushes. The first Init builds it, later calls change nothing, and Pop
 * needs Init first.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class RoadBushPool : UnityAutoSingleton<RoadBushPool, UnityAutoSingleton.MortalAspect>
	{
		private RandomComponentRootPool<RoadBush> _pool;

		/// <summary>
		/// Lets generators check whether the pool exists before building it.
		/// </summary>
		public bool isInited { get { return null != _pool; } }

		#region Public methods

		public void Init(int size, RoadBush[] prefabs, Transform root)
		{
			if (null == _pool)
			{
				_pool = new RandomComponentRootPool<RoadBush>(size, prefabs, root);
			}
		}

		public RoadBush Pop(Transform parent)
		{
			return _pool.Pop(parent);
		}

		#endregion
	}
}
