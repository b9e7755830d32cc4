/*
 * Holds one shared pool of cave pillars, built when the singleton initializes; CavePillarProxy
 * pops its pillars from it.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class CavePillarPool : UnityAutoSingleton<CavePillarPool, UnityAutoSingleton.MortalAspect>
	{
		#region Private fields

		[SerializeField] private int _size;
		[SerializeField] private CavePillar[] _prefabs;

		private RandomComponentRootPool<CavePillar> _pool;

		#endregion

		#region UnityAutoSingleton

		protected override void InitInternal()
		{
			base.InitInternal();
			InitPool();
		}

		#endregion

		#region Public methods

		public CavePillar Pop(Transform parent)
		{
			return _pool.Pop(parent);
		}

		private void InitPool()
		{
			// The pool holds at least one slot per prefab, so _size 3 with 5 prefabs gives 5.
			int size = Mathf.Max(_size, _prefabs.Length);
			// Shuffles a copy, so the serialized prefab array keeps its authored order.
			var prefabs = (CavePillar[])_prefabs.Clone();
			prefabs.Shuffle();
			_pool = new RandomComponentRootPool<CavePillar>(size, prefabs, transform);
		}

		#endregion
	}
}
