/*
 * Populate empties the inherited map, then stores each item's value under that item's key, going
 * through the items in array order.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;

public abstract class AutoKeyValueMap<K, V, S> : BaseKeyValueMap<K, V> where S : class, IKeyValuePair<K, V>
{
	protected abstract S[] items { get; }

	public override void Populate()
	{
		this._container.ClearIfNotEmpty<KeyValuePair<K, V>>();
		int num = 0;
		int num2 = this.items.Length;
		while (num < num2)
		{
			S s = this.items[num];
			K key = s.key;
			this._container[key] = s.value;
			num++;
		}
	}
}
