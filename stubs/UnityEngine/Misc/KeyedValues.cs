// Helper for the stand-ins: a small key-to-value table kept in lists, so that Instantiate (which copies lists but shares dictionaries) gives each copy its own values.
using System.Collections.Generic;

namespace UnityEngine
{
	internal sealed class KeyedValues<TKey, TValue>
	{
		private List<TKey> keys = new List<TKey>();
		private List<TValue> values = new List<TValue>();

		public void Set(TKey key, TValue value)
		{
			int index = this.keys.IndexOf(key);
			if (index < 0)
			{
				this.keys.Add(key);
				this.values.Add(value);
			}
			else
			{
				this.values[index] = value;
			}
		}

		public bool TryGet(TKey key, out TValue value)
		{
			int index = this.keys.IndexOf(key);
			value = index >= 0 ? this.values[index] : default(TValue);
			return index >= 0;
		}

		public void Clear()
		{
			this.keys.Clear();
			this.values.Clear();
		}

		public void CopyFrom(KeyedValues<TKey, TValue> other)
		{
			this.keys = new List<TKey>(other.keys);
			this.values = new List<TValue>(other.values);
		}
	}
}
