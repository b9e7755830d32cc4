/*
 * A plain-class map from keys to values that a subclass fills through Populate. The dictionary is
 * made once, in the constructor, with the comparer property.
 */
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;

public abstract class BaseKeyValueMap<K, V>
{
	public abstract void Populate();

	public V this[K key]
	{
		get
		{
			V result;
			// A missing key gives default(V) instead of throwing.
			this._container.TryGetValue(key, out result);
			return result;
		}
	}

	public bool TryGet(K key, ref V result)
	{
		return DictionaryUtility.TryGetValue<K, V>(this._container, key, ref result);
	}

	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public virtual V[] array
	{
		get
		{
			// Each read builds a new array from the dictionary's values.
			return Enumerable.ToArray<V>(this._container.Values);
		}
	}

	public BaseKeyValueMap()
	{
		// The comparer is read before a subclass constructor runs, so an override must not rely on
		// that subclass's fields.
		this._container = new Dictionary<K, V>(this.comparer);
	}

	protected virtual IEqualityComparer<K> comparer
	{
		get
		{
			return EqualityComparer<K>.Default;
		}
	}

	protected readonly Dictionary<K, V> _container;
}
