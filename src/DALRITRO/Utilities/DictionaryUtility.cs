using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	public static class DictionaryUtility
	{
		/// <summary>
		/// Like the dictionary's own TryGetValue, but leaves value untouched when the key is missing,
		/// so the caller's fallback survives.
		/// </summary>
		public static bool TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, ref TValue value)
		{
			TValue found;
			if (dictionary.TryGetValue(key, out found))
			{
				value = found;
				return true;
			}
			return false;
		}
	}
}
