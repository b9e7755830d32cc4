/*
 * Pool item standing in for a gangway pile. On instantiation it makes sure the shared
 * GangwayPilePool exists and hands every pooled pile its preset. On spawn it pops a real pile at
 * the point and returns itself to its own pool.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class GangwayPileProxy : Poolable<GangwayPileProxy>
	{
		#region Private fields

		[SerializeField] private GangwayPilePreset _preset;

		private GangwayPilePool _pool;

		#endregion

		#region Unity Editor

		public override void OnPush()
		{
		}

		public override void OnPop()
		{
		}

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			InitPool();
		}

		#endregion

		#region Public methods

		public void OnSpawn(Vector3 point)
		{
			_pool.Pop().OnSpawn(point);
			PushToPool();
		}

		private void InitPool()
		{
			var parent = transform.parent;
			var prefabs = _preset.prefabs;
			// At least one pooled pile per prefab.
			int size = Mathf.Max(prefabs.Length, _preset.poolSize);
			_pool = UnityAutoSingleton<GangwayPilePool, UnityAutoSingleton.MortalAspect>.I;
			_pool.Init(size, prefabs, parent);

			// This runs on each proxy instantiation, so every pile in the shared pool is
			// re-initialized with this proxy's preset, not only new piles.
			foreach (var item in _pool.list)
			{
				item.Init(_preset);
			}
		}

		#endregion
	}
}
