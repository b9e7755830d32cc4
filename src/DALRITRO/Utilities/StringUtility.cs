/*
 * String extension helpers: a blank check that treats null as blank, and a reversal that reverses
 * whole text elements so combining marks and surrogate pairs stay attached.
 */
using System;

using System.Collections.Generic;

using System.Globalization;

using System.Linq;

namespace DALRITRO.Utilities
{
	public static class StringUtility
	{
		public static bool IsNullOrWhiteSpace(this string value)
		{
			bool result;
			if (value == null)
			{
				result = true;
			}
			else
			{
				string trimmedSource = value;
				// Trim strips leading and trailing whitespace, so an all-whitespace string trims
				// to empty and yields true.
				result = string.IsNullOrEmpty(trimmedSource.Trim());
			}
			return result;
		}

		public static string Reverse(this string source)
		{
			string result;
			if (string.IsNullOrEmpty(source))
			{
				result = source;
			}
			else
			{
				result = string.Join("", GraphemeClusters(source).Reverse<string>().ToArray<string>());
			}
			return result;
		}

		private static IEnumerable<string> GraphemeClusters(this string source)
		{
			TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(source);
			while (enumerator.MoveNext())
			{
				yield return (string)enumerator.Current;
			}
			yield break;
		}
	}
}
