/*
 * A hash set that Unity can serialize: before saving, its elements are copied into an array, and
 * after loading the set is rebuilt from that array. The array only carries data between those two
 * callbacks. It is set to null after deserializing, and the next save allocates it again.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SerializableHashSet<T> : HashSet<T>, ISerializationCallbackReceiver
{
	public SerializableHashSet()
	{
	}

	public SerializableHashSet(IEqualityComparer<T> comparer) : base(comparer)
	{
	}

	public SerializableHashSet(IEnumerable<T> collection) : base(collection)
	{
	}

	public SerializableHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
	{
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		int num = 0;
		// Sized to Count so that the enumeration fills it exactly.
		this._values = new T[base.Count];
		using (HashSet<T>.Enumerator enumerator = base.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				T t = enumerator.Current;
				this._values[num++] = t;
			}
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		base.Clear();
		int num = 0;
		int num2 = this._values.Length;
		while (num < num2)
		{
			// Duplicate values in the serialized data are collapsed into one by the set.
			base.Add(this._values[num]);
			num++;
		}
		this._values = null;
	}

	[SerializeField]
	private T[] _values = new T[0];
}
