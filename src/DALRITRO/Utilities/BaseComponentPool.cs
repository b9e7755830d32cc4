using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Fixed set of instances made up front under a root. Push deactivates an instance and keeps it
	/// for reuse; Pop activates a free one, or gives null when none is free. Pop(out) grows the pool instead,
	/// where the pool can make one more: false then tells the caller the instance is new.
	/// </summary>
	public abstract class BaseComponentPool<T> : IPool<T> where T : Component, IPoolable<T>
	{
		protected readonly Transform _root;
		protected readonly List<T> _list = new List<T>();
		protected readonly List<T> _free = new List<T>();
		private readonly Action<T> _onInstantiate;

		protected BaseComponentPool(Transform root, Action<T> onInstantiate)
		{
			this._root = root;
			this._onInstantiate = onInstantiate;
		}

		/// <summary>
		/// Every instance, in the pool or in use.
		/// </summary>
		public List<T> list
		{
			get { return this._list; }
		}

		public int size
		{
			get { return this._list.Count; }
		}

		public bool isEmpty
		{
			get { return this._free.Count == 0; }
		}

		public static implicit operator bool(BaseComponentPool<T> pool)
		{
			return (object)pool != null;
		}

		protected void Instantiate(T prefab, int count)
		{
			for (int i = 0; i < count; i++)
			{
				T item = Object.Instantiate(prefab, this._root);
				item.pool = this;
				this._list.Add(item);
				item.OnInstantiate();
				if (this._onInstantiate != null)
				{
					this._onInstantiate(item);
				}
				this.Push(item);
			}
		}

		/// <summary>
		/// Which free instance comes next: the last one pushed, unless a pool picks otherwise.
		/// </summary>
		protected virtual int NextFreeIndex()
		{
			return this._free.Count - 1;
		}

		/// <summary>
		/// Pushing an instance that is already in the pool does nothing.
		/// </summary>
		public virtual void Push(T poolable)
		{
			if (poolable.isInPool)
			{
				return;
			}
			poolable.isInPool = true;
			poolable.OnPush();
			poolable.gameObject.SetActive(false);
			this._free.Add(poolable);
		}

		public void PushAll()
		{
			for (int i = 0, count = this._list.Count; i < count; i++)
			{
				this.Push(this._list[i]);
			}
		}

		public T Pop()
		{
			if (this._free.Count == 0)
			{
				return null;
			}
			int index = this.NextFreeIndex();
			T item = this._free[index];
			int last = this._free.Count - 1;
			this._free[index] = this._free[last];
			this._free.RemoveAt(last);

			item.isInPool = false;
			item.gameObject.SetActive(true);
			item.OnPop();
			return item;
		}

		public T Pop(Transform parent)
		{
			T item = this.Pop();
			if (item != null)
			{
				item.transform.SetParent(parent, false);
			}
			return item;
		}

		public bool Pop(out T poolable)
		{
			poolable = this.Pop();
			if (poolable != null)
			{
				return true;
			}
			poolable = this.Grow();
			return false;
		}

		/// <summary>
		/// Makes one more instance and pops it; null where the pool cannot make one.
		/// </summary>
		protected virtual T Grow()
		{
			return null;
		}
	}
}
