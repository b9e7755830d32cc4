using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Constant-time removal from a list whose order does not matter: the last element takes the
	/// place of the removed one.
	/// </summary>
	public static class ListUtility
	{
		public static void RemoveBySwap<T>(this List<T> list, int index)
		{
			int last = list.Count - 1;
			list[index] = list[last];
			list.RemoveAt(last);
		}

		/// <summary>
		/// Removes the first occurrence of item, if any.
		/// </summary>
		public static void RemoveItemBySwap<T>(this List<T> list, T item)
		{
			int index = list.IndexOf(item);
			if (index >= 0)
			{
				RemoveBySwap(list, index);
			}
		}

		/// <summary>
		/// A new array holding each element converted, in the list's order.
		/// </summary>
		public static TOut[] ConvertToArray<T, TOut>(this List<T> list, System.Func<T, TOut> converter)
		{
			TOut[] array = new TOut[list.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = converter(list[i]);
			}
			return array;
		}
	}
}
