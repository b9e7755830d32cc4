using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of one prefab whose instances go back under the pool's root when pushed, wherever they
	/// were popped to.
	/// </summary>
	public class ComponentRootPool<T> : BaseComponentPool<T> where T : Component, IPoolable<T>
	{
		public ComponentRootPool(int size, T prefab, Transform root)
			: base(root, null)
		{
			this.Instantiate(prefab, size);
		}

		public override void Push(T poolable)
		{
			if (!poolable.isInPool)
			{
				poolable.transform.SetParent(this._root, false);
			}
			base.Push(poolable);
		}
	}
}
