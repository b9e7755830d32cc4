using System.Collections.Generic;

/// <summary>
/// Key-value asset filled from items that carry their own key and value; a later item with the
/// same key replaces an earlier one.
/// </summary>
public abstract class AutoKeyValueContainer<K, V, S> : BaseKeyValueContainer<K, V> where S : IKeyValuePair<K, V>
{
	protected abstract IList<S> items { get; }

	protected override void Populate()
	{
		this._container.Clear();
		IList<S> list = this.items;
		for (int i = 0, count = list.Count; i < count; i++)
		{
			S item = list[i];
			this._container[item.key] = item.value;
		}
	}
}
