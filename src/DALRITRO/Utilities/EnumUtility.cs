using System;
using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Typed enum helpers. Values and names of each enum type are read once and cached. T is an enum
	/// type (constrained the way callers constrain their own enum parameters).
	/// </summary>
	public static class EnumUtility
	{
		private static class Cache<T> where T : struct, IFormattable, IConvertible, IComparable
		{
			public static readonly T[] values = (T[])Enum.GetValues(typeof(T));
			public static readonly Dictionary<T, string> names = CreateNames();

			private static Dictionary<T, string> CreateNames()
			{
				// Fields come in declaration order, so a value shared by several names gets the first.
				var result = new Dictionary<T, string>(values.Length);
				foreach (var field in typeof(T).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
				{
					var value = (T)field.GetValue(null);
					if (!result.ContainsKey(value))
					{
						result.Add(value, field.Name);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// The member name, as ToString gives it, without formatting work on repeated calls.
		/// </summary>
		public static string ToName<T>(this T value) where T : struct, IFormattable, IConvertible, IComparable
		{
			string name;
			if (Cache<T>.names.TryGetValue(value, out name))
			{
				return name;
			}
			return value.ToString();
		}

		public static int Count<T>() where T : struct, IFormattable, IConvertible, IComparable
		{
			return Cache<T>.values.Length;
		}

		/// <summary>
		/// All values in declaration order (a new array each call).
		/// </summary>
		public static T[] GetValues<T>() where T : struct, IFormattable, IConvertible, IComparable
		{
			return (T[])Cache<T>.values.Clone();
		}

		public static T Parse<T>(string value) where T : struct, IFormattable, IConvertible, IComparable
		{
			return (T)Enum.Parse(typeof(T), value);
		}

		/// <summary>
		/// Sets result to defaultValue when value is not a name (or number) of T.
		/// </summary>
		public static bool TryParse<T>(string value, out T result, T defaultValue) where T : struct, IFormattable, IConvertible, IComparable
		{
			return TryParse(value, false, out result, defaultValue);
		}

		public static bool TryParse<T>(string value, bool ignoreCase, out T result, T defaultValue) where T : struct, IFormattable, IConvertible, IComparable
		{
			if (value != null && Enum.TryParse(value, ignoreCase, out result))
			{
				return true;
			}
			result = defaultValue;
			return false;
		}

		/// <summary>
		/// A uniformly chosen declared value.
		/// </summary>
		public static T Random<T>() where T : struct, IFormattable, IConvertible, IComparable
		{
			T[] values = Cache<T>.values;
			return values[UnityEngine.Random.Range(0, values.Length)];
		}

		/// <summary>
		/// A uniformly chosen declared value other than except.
		/// </summary>
		public static T RandomExcept<T>(T except) where T : struct, IFormattable, IConvertible, IComparable
		{
			T[] values = Cache<T>.values;
			int exceptIndex = Array.IndexOf(values, except);
			return values[RandomUtility.RandomExcept(0, values.Length, exceptIndex)];
		}
	}
}
