/*
 * Spawn marker that pops a real pillar from the shared CavePillarPool under its own parent when
 * spawned. It applies its serialized colour, sorting order and eyes flag to that pillar and then
 * recycles itself.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
	public class CavePillarProxy : EnvironmentItem
	{
		#region Private fields

		[SerializeField] private Color _color;
		[SerializeField] private int _sortingOrder;
		[SerializeField] private bool _canHaveEyes = false;

		private Transform _root;
		private CavePillarPool _pool;

		#endregion


		#region Unity Editor

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			// The parent at instantiation becomes the parent of every pillar this proxy spawns.
			_root = transform.parent;
			_pool = UnityAutoSingleton<CavePillarPool, UnityAutoSingleton.MortalAspect>.I;
		}

		#endregion


		#region Public methods

		public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
		{
			base.OnSpawn(point, pathGenerator);
			var pillar = _pool.Pop(_root);
			pillar.Spawn(point, _color, _sortingOrder, _canHaveEyes);
			// The proxy is recycled right after the hand-off, so it is free again within the same
			// call.
			Recycle();
		}

		#endregion
	}
}
