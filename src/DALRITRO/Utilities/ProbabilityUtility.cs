using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	public static class ProbabilityUtility
	{
		/// <summary>
		/// True with chance probability (0 never, 1 always).
		/// </summary>
		public static bool GetLucky(this float probability)
		{
			return RandomUtility.GetLucky(probability);
		}

		/// <summary>
		/// An index picked with chance proportional to each element's probability.
		/// </summary>
		public static int GetIndexByProbabilities<T>(this IList<T> probables) where T : IProbable
		{
			return RandomUtility.GetIndexByProbabilities(probables);
		}

		/// <summary>
		/// The same, with each probability weighted by the predicate's factor.
		/// </summary>
		public static int GetIndexByProbabilities<T>(this IList<T> probables, RandomUtility.ProbabilityPredicate<T> predicate) where T : IProbable
		{
			return RandomUtility.GetIndexByProbabilities(probables, predicate);
		}

		/// <summary>
		/// The same, never picking the element at index except.
		/// </summary>
		public static int GetIndexByProbabilitiesExcept<T>(this IList<T> probables, int except) where T : IProbable
		{
			return RandomUtility.GetIndexByProbabilitiesExcept(probables, except);
		}
	}
}
