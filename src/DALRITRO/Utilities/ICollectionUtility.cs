using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Null and emptiness helpers for any collection (arrays, lists, sets, dictionaries).
	/// </summary>
	public static class ICollectionUtility
	{
		public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
		{
			return collection == null || collection.Count == 0;
		}

		/// <summary>
		/// A uniformly chosen element of a collection without an index (sets); it must not be
		/// empty.
		/// </summary>
		public static T Random<T>(this ICollection<T> collection)
		{
			int index = UnityEngine.Random.Range(0, collection.Count);
			foreach (T item in collection)
			{
				if (index-- == 0)
				{
					return item;
				}
			}
			throw new System.InvalidOperationException("The collection is empty.");
		}

		/// <summary>
		/// Clears only when there is something to clear, which skips the clear's own work on empty
		/// collections.
		/// </summary>
		public static void ClearIfNotEmpty<T>(this ICollection<T> collection)
		{
			if (collection.Count > 0)
			{
				collection.Clear();
			}
		}
	}
}
