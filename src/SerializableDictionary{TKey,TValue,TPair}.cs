/*
 * Makes a Dictionary serializable by Unity by copying its entries into an array of pair objects.
 * OnBeforeSerialize fills the array from the dictionary, and OnAfterDeserialize rebuilds the
 * dictionary from it. A concrete subclass names its own TPair type derived from BasePair, which
 * holds one key and one value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SerializableDictionary<TKey, TValue, TPair> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver where TPair : SerializableDictionary<TKey, TValue, TPair>.BasePair, new()
{
	public SerializableDictionary()
	{
	}

	public SerializableDictionary(int capacity) : base(capacity)
	{
	}

	public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
	{
	}

	public SerializableDictionary(int capacity, IEqualityComparer<TKey> comparer) : base(capacity, comparer)
	{
	}

	public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
	{
	}

	public SerializableDictionary(IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer) : base(dictionary, comparer)
	{
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
		int num = 0;
		// The array is sized to Count, so each entry fills one slot in enumeration order, with num
		// as the write index.
		this._pairs = new TPair[base.Count];
		using (Dictionary<TKey, TValue>.Enumerator enumerator = base.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<TKey, TValue> keyValuePair = enumerator.Current;
				TPair[] pairs = this._pairs;
				int num2 = num;
				num = num2 + 1;
				TPair tpair = Activator.CreateInstance<TPair>();
				tpair.key = keyValuePair.Key;
				tpair.value = keyValuePair.Value;
				pairs[num2] = tpair;
			}
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		// Clearing first drops any entry not in the saved array. The indexer lets a duplicate key
		// keep its last value instead of throwing.
		base.Clear();
		int num = 0;
		int num2 = this._pairs.Length;
		while (num < num2)
		{
			TPair tpair = this._pairs[num];
			base[tpair.key] = tpair.value;
			num++;
		}
		// The array is released after the rebuild, because OnBeforeSerialize always builds a new
		// one.
		this._pairs = null;
	}

	[SerializeField]
	private TPair[] _pairs = new TPair[0];

	public abstract class BasePair
	{
		public TKey key;

		public TValue value;
	}
}
