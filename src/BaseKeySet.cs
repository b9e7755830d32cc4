/*
 * A set of keys that a subclass fills through Populate; count, array and Contains all read the one
 * hash set.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class BaseKeySet<K>
{
	public abstract void Populate();

	public int count
	{
		get
		{
			return this._container.Count;
		}
	}

	public K[] array
	{
		get
		{
			return Enumerable.ToArray<K>(this._container);
		}
	}

	public BaseKeySet()
	{
		// The virtual comparer is read before a subclass constructor runs, so an override must not
		// use that subclass's fields.
		this._container = new HashSet<K>(this.comparer);
	}

	protected virtual IEqualityComparer<K> comparer
	{
		get
		{
			return EqualityComparer<K>.Default;
		}
	}

	public bool Contains(K key)
	{
		return this._container.Contains(key);
	}

	protected readonly HashSet<K> _container;
}
