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

		public ComponentPool(int size, T prefab, Transform root, Action<T> onInstantiate = null)
			: base(root, onInstantiate)
		{
			this._prefab = prefab;
			this.Instantiate(prefab, size);
		}

		public T prefab
		{
			get { return this._prefab; }
		}
	}
}
