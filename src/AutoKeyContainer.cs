using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset holding a set of keys, filled from items when the asset is enabled.
/// </summary>
public abstract class AutoKeyContainer<K> : ScriptableObject
{
	protected HashSet<K> _container;

	protected abstract K[] items { get; }

	protected virtual IEqualityComparer<K> comparer
	{
		get { return EqualityComparer<K>.Default; }
	}

	public bool Contains(K key)
	{
		return this._container.Contains(key);
	}

	protected virtual void OnEnable()
	{
		this._container = new HashSet<K>(this.items, this.comparer);
	}
}
