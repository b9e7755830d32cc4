using System;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Array helpers.
	/// </summary>
	public static class ArrayUtility
	{
		/// <summary>
		/// A new array holding the same elements: changing one array leaves the other as it was.
		/// </summary>
		public static T[] Copy<T>(this T[] array)
		{
			var copy = new T[array.Length];
			Array.Copy(array, copy, array.Length);
			return copy;
		}
	}
}
