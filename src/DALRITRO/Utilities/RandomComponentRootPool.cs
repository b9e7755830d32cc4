using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Random pool whose instances go back under the pool's root when pushed; Pop places the
	/// instance under a parent at a given sibling index.
	/// </summary>
	public class RandomComponentRootPool<T> : RandomComponentPool<T> where T : Component, IPoolable<T>
	{
		public RandomComponentRootPool(int size, T[] prefabs, Transform root)
			: base(size, prefabs, root)
		{
		}

		public override void Push(T poolable)
		{
			if (!poolable.isInPool)
			{
				poolable.transform.SetParent(this._root, false);
			}
			base.Push(poolable);
		}

		public T Pop(Transform parent, int siblingIndex)
		{
			T item = this.Pop(parent);
			if (item != null)
			{
				item.transform.SetSiblingIndex(siblingIndex);
			}
			return item;
		}

		public bool Pop(out T poolable, Transform parent, int siblingIndex)
		{
			bool popped = this.Pop(out poolable);
			poolable.transform.SetParent(parent, false);
			poolable.transform.SetSiblingIndex(siblingIndex);
			return popped;
		}
	}
}
