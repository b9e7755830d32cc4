using System;
using System.Collections.Generic;

/// <summary>
/// Serializable list property; a plain List so callers add, index and count it directly.
/// Subclasses reach the items as _list; assigning it replaces the contents with the given items.
/// </summary>
[Serializable]
public class CustomPropertyList<T> : List<T>
{
	protected List<T> _list
	{
		get { return this; }
		set
		{
			if (ReferenceEquals(value, this))
			{
				return;
			}
			T[] items = value.ToArray();
			Clear();
			AddRange(items);
		}
	}

	/// <summary>
	/// Removes the item by moving the last item into its place, so the order of the rest may
	/// change; false when the item is not in the list.
	/// </summary>
	public bool RemoveFast(T item)
	{
		int index = IndexOf(item);
		if (index < 0)
		{
			return false;
		}
		int last = Count - 1;
		this[index] = this[last];
		RemoveAt(last);
		return true;
	}
}
