using System;
using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Guard checks that throw with a formatted message when the condition holds.
	/// </summary>
	public static class ThrowIf
	{
		private static string Format(string format, object[] args)
		{
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}

		public static class Object
		{
			/// <summary>
			/// Also catches engine objects that were destroyed but are still referenced.
			/// </summary>
			public static void IsNull(object value, string format, params object[] args)
			{
				UnityEngine.Object engineObject = value as UnityEngine.Object;
				if (value == null || ((object)engineObject != null && engineObject == null))
				{
					throw new NullReferenceException(ThrowIf.Format(format, args));
				}
			}
		}

		public static class Argument
		{
			public static void IsNull(object value, string paramName)
			{
				if (value == null)
				{
					throw new ArgumentNullException(paramName);
				}
			}

			public static void IsEqualTo<T>(T value, T other, string format, params object[] args)
			{
				if (EqualityComparer<T>.Default.Equals(value, other))
				{
					throw new ArgumentException(ThrowIf.Format(format, args));
				}
			}

			public static void IsNotEqualTo<T>(T value, T other, string format, params object[] args)
			{
				if (!EqualityComparer<T>.Default.Equals(value, other))
				{
					throw new ArgumentException(ThrowIf.Format(format, args));
				}
			}

			public static void IsGreaterThan<T>(T value, T limit, string format, params object[] args) where T : IComparable<T>
			{
				if (value.CompareTo(limit) > 0)
				{
					throw new ArgumentOutOfRangeException(null, ThrowIf.Format(format, args));
				}
			}

			public static void IsLessThanOrEqualTo<T>(T value, T limit, string format, params object[] args) where T : IComparable<T>
			{
				if (value.CompareTo(limit) <= 0)
				{
					throw new ArgumentOutOfRangeException(null, ThrowIf.Format(format, args));
				}
			}
		}

		public static class Dictionary
		{
			public static void ContainsNoKey<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, string format, params object[] args)
			{
				if (!dictionary.ContainsKey(key))
				{
					throw new KeyNotFoundException(ThrowIf.Format(format, args));
				}
			}
		}
	}
}
