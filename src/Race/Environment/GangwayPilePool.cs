/*
 * Singleton wrapper around a probability-weighted pool of gangway piles. The first Init call
 * builds the pool and later calls are ignored, so the first caller's size, prefabs and root win.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class GangwayPilePool : UnityAutoSingleton<GangwayPilePool, UnityAutoSingleton.MortalAspect>
	{
		private RandomProbableComponentPool<GangwayPile> _pool;

		public bool isInited { get { return null != _pool; } }

		/// <summary>
		/// Returns null until Init has run; Pop likewise needs Init first.
		/// </summary>
		public List<GangwayPile> list
		{
			get
			{
				if (null != _pool)
				{
					return _pool.list;
				}
				return null;
			}
		}

		#region Public methods

		public void Init(int size, GangwayPile[] prefabs, Transform root)
		{
			if (null == _pool)
			{
				_pool = new RandomProbableComponentPool<GangwayPile>(size, prefabs, root);
			}
		}

		public GangwayPile Pop()
		{
			return _pool.Pop();
		}

		#endregion
	}
}
