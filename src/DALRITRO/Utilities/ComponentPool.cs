using System;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Pool of size instances of one prefab.
	/// </summary>
	public class ComponentPool<T> : BaseComponentPool<T> where T : Component, IPoolable<T>
	{
		private readonly T _prefab;

		public ComponentPool(int preAllocCount, T prefab, Transform parent, Action<T> onNew = null)
			: base(parent, onNew)
		{
			this._prefab = prefab;
			this.Instantiate(prefab, preAllocCount);
		}

		public T prefab
		{
			get { return this._prefab; }
		}

		protected override T Grow()
		{
			this.Instantiate(this._prefab, 1);
			return this.Pop();
		}
	}
}
