using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Asset that maps keys to values; Populate fills the dictionary when the asset is enabled.
/// </summary>
public abstract class BaseKeyValueContainer<K, V> : ScriptableObject
{
	protected Dictionary<K, V> _container;

	protected abstract void Populate();

	/// <summary>
	/// Read when the dictionary is made, so an override must not depend on fields.
	/// </summary>
	protected virtual IEqualityComparer<K> comparer
	{
		get { return EqualityComparer<K>.Default; }
	}

	/// <summary>
	/// A missing key gives default(V) rather than throwing.
	/// </summary>
	public V this[K key]
	{
		get
		{
			V result;
			this._container.TryGetValue(key, out result);
			return result;
		}
	}

	public int count
	{
		get { return this._container.Count; }
	}

	public virtual V[] array
	{
		get { return this._container.Values.ToArray(); }
	}

	/// <summary>
	/// Walks the key-value pairs, so a container can be used in foreach.
	/// </summary>
	public Dictionary<K, V>.Enumerator GetEnumerator()
	{
		return this._container.GetEnumerator();
	}

	/// <summary>
	/// Leaves result untouched when the key is missing.
	/// </summary>
	public bool TryGet(K key, ref V result)
	{
		V found;
		if (this._container.TryGetValue(key, out found))
		{
			result = found;
			return true;
		}
		return false;
	}

	protected virtual void OnEnable()
	{
		this._container = new Dictionary<K, V>(this.comparer);
		this.Populate();
	}
}
