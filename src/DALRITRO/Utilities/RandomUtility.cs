/*
 * Draws random values and makes weighted random picks for Unity code, using UnityEngine.Random
 * throughout. Weighted picks turn items into a float array of weights, taken from each item's
 * probability or from a ProbabilityPredicate, with excluded items set to zero.
 * GetIndexByProbabilities turns that array into running totals in place.
 * GetIndexByAccumulatedProbabilities then finds the first total that reaches a uniform draw scaled
 * by the grand total. Item pickers map the resulting index back to the list, returning default(T)
 * when no index is found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DALRITRO.Utilities
{
	public static class RandomUtility
	{
		/// <summary>
		/// Supplies a weight for an item in place of its own probability; Min, Max and Mul combine
		/// several into one.
		/// </summary>
		public delegate float ProbabilityPredicate<T>(T probable) where T : IProbable;

		/// <summary>
		/// Returns true for items that must get zero weight.
		/// </summary>
		public delegate bool ExceptFilter<T>(T probable) where T : IProbable;

		
		public static int zeroOrOne
		{
			// The int overload of Random.Range excludes its upper bound, so this yields only 0 or
			// 1.
			get { return Random.Range(0, 2); }
		}
		public static int minusOneOrOne
		{
			// Maps 0 to -1 and 1 to 1, so zero is never returned.
			get { return Random.Range(0, 2) * 2 - 1; }
		}
		public static bool trueOrFalse
		{
			get { return Random.Range(0, 2) == 0; }
		}
		
		public static float fromZeroToOne
		{
			get { return Random.Range(0f, 1f); }
		}
		public static float fromMinusOneToOne
		{
			get { return Random.Range(-1f, 1f); }
		}
		
		public static Vector2 Range(Vector2 min, Vector2 max)
		{
			float x = Random.Range(min.x, max.x);
			float y = Random.Range(min.y, max.y);

			return new Vector2(x, y);
		}
		/// <summary>
		/// A p of 1 or more always succeeds because Random.value never exceeds 1, and p at or below
		/// zero always fails.
		/// </summary>
		public static bool GetLucky(float p)
		{
			if (p <= 0f) return false;
			return Random.value <= p;
		}
		public static T RandomPick<T>(T arg1, T arg2)
		{
			if (Random.Range(0, 2) == 0) return arg1;
			return arg2;
		}
		/// <summary>
		/// args must hold at least one element, since an empty array gives index 0.
		/// </summary>
		public static T RandomPick<T>(params T[] args)
		{
			return args[Random.Range(0, args.Length)];
		}
		/// <summary>
		/// Returns an int in [min, max) other than except by drawing from a range one value shorter
		/// and shifting draws at or above except up by one. For min 0, max 5 and except 2, the draw
		/// is 0 to 3, and 2 and 3 become 3 and 4, giving 0, 1, 3 or 4 with equal odds.
		/// </summary>
		public static int RandomExcept(int min, int max, int except)
		{
			// When the range holds only the excluded value, that value is returned anyway.
			if (min == max - 1 && min == except) return min;
			
			// An except outside [min, max) removes nothing, so the full range is drawn.
			bool f = min <= except && except < max;
			int n = f ? 1 : 0;
			int r = Random.Range(min, max - n);
			
			if (r >= except && f) r++;
						
			return r;
		}
		public static T RandomExcept<T>(this IList<T> list, int exceptIndex)
		{
			int randomIndex = RandomExcept(0, list.Count, exceptIndex);
			
			return list[randomIndex];
		}
		public static T RandomExcept<T>(this IList<T> list, int exceptIndex, out int index)
		{
			index = RandomExcept(0, list.Count, exceptIndex);

			return list[index];
		}
		public static int RandomIndexExcept<T>(this IList<T> list, int exceptIndex)
		{
			return RandomExcept(0, list.Count, exceptIndex);
		}
		
		public static float Sum(IList<float> source)
		{
			float result = 0f;
			for (int i = 0, imax = source.Count; i < imax; ++i)
			{
				result += source[i];
			}
			return result;
		}
		/// <summary>
		/// Scales the weights in place so they add up to 1; [1, 3] has sum 4 and becomes [0.25,
		/// 0.75]. A sum of zero or less returns false and leaves the list as it was.
		/// </summary>
		public static bool NormalizeProbabilities(IList<float> probabilities)
		{
			float sum = Sum(probabilities);
			if (sum <= 0f)
			{
				return false;
			}
			float quota = 1f / sum;
			for (int i = 0, imax = probabilities.Count; i < imax; ++i)
			{
				probabilities[i] *= quota;
			}
			return true;
		}
		/// <summary>
		/// Copies before accumulating, so the caller's list keeps its raw weights; [1, 2, 3] yields
		/// [1, 3, 6].
		/// </summary>
		public static List<float> AccumulateProbabilities(IList<float> probabilities)
		{
			var accumulateProbabilities = new List<float>(probabilities);
			
			AccumulateProbabilitiesOverride(accumulateProbabilities);
			
			return accumulateProbabilities;
		}
		/// <summary>
		/// Each entry becomes the sum of itself and all earlier entries, working left to right.
		/// </summary>
		public static void AccumulateProbabilitiesOverride(IList<float> probabilities)
		{
			int count = probabilities.Count;
			for (int i = 1; i < count; ++i)
			{
				probabilities[i] += probabilities[i-1];
			}
		}
		/// <summary>
		/// Overwrites the caller's list with running totals; the generic overloads pass a fresh
		/// array built by GetProbabilities, so their input is untouched.
		/// </summary>
		public static int GetIndexByProbabilities(IList<float> probabilities)
		{
			AccumulateProbabilitiesOverride(probabilities);
			return GetIndexByAccumulatedProbabilities(probabilities);
		}
		/// <summary>
		/// Picks the first index whose running total, divided by the last total, is at least a
		/// uniform draw. For totals [1, 3, 6] the fractions are about 0.17, 0.5 and 1, so a draw of
		/// 0.4 picks index 1.
		/// </summary>
		public static int GetIndexByAccumulatedProbabilities(IList<float> accumulatedProbabilities)
		{
			var count = accumulatedProbabilities.Count;

			if (count > 0)
			{
				var sum = accumulatedProbabilities[count - 1];
				var r = Random.value;
				
				for (int i = 0; i < count; ++i)
				{
					var assumed = accumulatedProbabilities[i] / sum;

					// The check for a positive fraction skips leading zero-weight entries when the
					// draw is exactly 0.
					if (r <= assumed && assumed > 0f)
						return i;
				}
			}

			// Reached on an empty list, and also when every weight is zero, because 0/0 is NaN and
			// comparisons with NaN are false.
			return -1;
		}
		
		public static float Sum<T>(IList<T> source) where T : IProbable
		{
			float result = 0f;
			for (int i = 0, imax = source.Count; i < imax; ++i)
			{
				result += source[i].probability;
			}
			return result;
		}
		/// <summary>
		/// Each item is read, scaled and written back by index, so struct items in the list are
		/// updated and not just a local copy.
		/// </summary>
		public static bool NormalizeProbabilitiesOverride<T>(IList<T> probables) where T : IModifiableProbable
		{
			float sum = Sum(probables);
			if (sum <= 0f)
			{
				return false;
			}
			float quota = 1f / sum;
			for (int i = 0, imax = probables.Count; i < imax; ++i)
			{
				var source = probables[i];
				source.probability *= quota;
				probables[i] = source;
			}
			return true;
		}
		/// <summary>
		/// Leaves the items unchanged and writes scaled weights into probabilities by index, which
		/// therefore needs at least as many slots as probables.
		/// </summary>
		public static bool GetNormalizedProbabilities<T>(IList<T> probables, IList<float> probabilities) where T : IProbable
		{
			float sum = Sum(probables);
			if (sum <= 0f)
			{
				return false;
			}
			float quota = 1f / sum;
			for (int i = 0, imax = probables.Count; i < imax; ++i)
			{
				probabilities[i] = probables[i].probability * quota;
			}
			return true;
		}
		// Value items only: a copied list of reference items would share, and overwrite, the caller's objects.
		public static List<T> AccumulateProbabilities<T>(IList<T> probables) where T : struct, IModifiableProbable
		{
			var result = new List<T>(probables);
			
			AccumulateProbabilitiesOverride(result);
			
			return result;
		}
		/// <summary>
		/// Writes each updated item back by index so running totals stick for value-type items.
		/// </summary>
		public static void AccumulateProbabilitiesOverride<T>(IList<T> probables) where T : IModifiableProbable
		{
			int count = probables.Count;
			for (int i = 1; i < count; ++i)
			{
				var element = probables[i];
				element.probability += probables[i - 1].probability;
				probables[i] = element;
			}
		}
		/// <summary>
		/// Returns default(T) when the list is empty or no item has positive weight.
		/// </summary>
		public static T GetItemByProbabilities<T>(IList<T> probables) where T : IProbable
		{
			int index = GetIndexByProbabilities(GetProbabilities(probables));

			if (index < 0) return default(T);

			return probables[index];
		}
		/// <summary>
		/// Weights come from the predicate, so an item's own probability is ignored unless the
		/// predicate uses it.
		/// </summary>
		public static T GetItemByProbabilities<T>(IList<T> probables, ProbabilityPredicate<T> predicate) where T : IProbable
		{
			int index = GetIndexByProbabilities(GetProbabilities(probables, predicate));

			if (index < 0) return default(T);

			return probables[index];
		}
		public static int GetIndexByProbabilities<T>(IList<T> probables) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilities(probables));
		}
		public static int GetIndexByProbabilities<T>(IList<T> probables, ProbabilityPredicate<T> predicate) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilities(probables, predicate));
		}
		/// <summary>
		/// Items equal to except under EqualityComparer&lt;T&gt;.Default get zero weight; the rest
		/// keep their probability.
		/// </summary>
		public static T GetItemByProbabilitiesExcept<T>(IList<T> probables, T except) where T : IProbable
		{
			int index = GetIndexByProbabilities(GetProbabilitiesExcept(probables, except));

			if (index < 0) return default(T);

			return probables[index];
		}
		public static T GetItemByProbabilitiesExcept<T>(IList<T> probables, ExceptFilter<T> except) where T : IProbable
		{
			int index = GetIndexByProbabilities(GetProbabilitiesExcept(probables, except));

			if (index < 0) return default(T);

			return probables[index];
		}
		public static T GetItemByProbabilitiesExcept<T>(IList<T> probables, ICollection<T> excepts) where T : IProbable
		{
			int index = GetIndexByProbabilities(GetProbabilitiesExcept(probables, excepts));

			if (index < 0) return default(T);

			return probables[index];
		}
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, T except) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExcept(probables, except));
		}
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, ExceptFilter<T> except) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExcept(probables, except));
		}
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, ICollection<T> excepts) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExcept(probables, excepts));
		}
		/// <summary>
		/// Here except is a position in the list, not an item.
		/// </summary>
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, int except) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExceptIndex(probables, except));
		}
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, int except, ProbabilityPredicate<T> predicate) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExceptIndex(probables, except, predicate));
		}
		public static int GetIndexByProbabilitiesExcept<T>(IList<T> probables, ICollection<int> excepts) where T : IProbable
		{
			return GetIndexByProbabilities(GetProbabilitiesExceptIndex(probables, excepts));
		}
		/// <summary>
		/// Expects running totals already stored in each item's probability, and returns the item
		/// itself. The list must not be empty, since the last element is read before any check.
		/// </summary>
		public static T GetItemByAccumulatedProbabilities<T>(IList<T> accumulatedProbables) where T : IProbable
		{
			var count = accumulatedProbables.Count;
			var sum = accumulatedProbables[count - 1].probability;
			var r = Random.value;

			for (int i = 0; i < count; ++i)
			{
				var element = accumulatedProbables[i];
				var assumed = element.probability / sum;

				if (r <= assumed && assumed > 0f)
					return element;
			}

			return default(T);
		}
		
		/// <summary>
		/// Copies each item's probability into a new array, which the index pickers may then
		/// overwrite with running totals.
		/// </summary>
		public static float[] GetProbabilities<T>(IList<T> probables) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				probabilities[i] = probables[i].probability;
			}

			return probabilities;
		}
		public static float[] GetProbabilities<T>(IList<T> probables, ProbabilityPredicate<T> predicate) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				probabilities[i] = predicate(probables[i]);
			}

			return probabilities;
		}
		
		/// <summary>
		/// Every match is zeroed, so duplicates of except are all excluded.
		/// </summary>
		public static float[] GetProbabilitiesExcept<T>(IList<T> probables, T except) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T source = probables[i];
				probabilities[i] = EqualityComparer<T>.Default.Equals(source, except) ? 0f : source.probability;
			}

			return probabilities;
		}
		public static float[] GetProbabilitiesExcept<T>(IList<T> probables, ExceptFilter<T> except) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T source = probables[i];
				probabilities[i] = except(source) ? 0f : source.probability;
			}

			return probabilities;
		}
		public static float[] GetProbabilitiesExcept<T>(IList<T> probables, ICollection<T> excepts) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T source = probables[i];
				// Contains uses the collection's own equality, which may differ from
				// EqualityComparer<T>.Default.
				probabilities[i] = excepts.Contains(source) ? 0f : source.probability;
			}

			return probabilities;
		}
		public static float[] GetProbabilitiesExceptIndex<T>(IList<T> probables, int except) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T item = probables[i];
				probabilities[i] = i == except ? 0f : item.probability;
			}

			return probabilities;
		}
		public static float[] GetProbabilitiesExceptIndex<T>(IList<T> probables, int except, ProbabilityPredicate<T> predicate) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T item = probables[i];
				// The predicate is not called for the excluded index.
				probabilities[i] = i == except ? 0f : predicate(item);
			}

			return probabilities;
		}
		public static float[] GetProbabilitiesExceptIndex<T>(IList<T> probables, ICollection<int> excepts) where T : IProbable
		{
			int count = probables.Count;
			var probabilities = new float[count];

			for (int i = 0; i < count; ++i)
			{
				T source = probables[i];
				probabilities[i] = excepts.Contains(i) ? 0f : source.probability;
			}

			return probabilities;
		}
		
		public static ProbabilityPredicate<T> Min<T>(ProbabilityPredicate<T> a, ProbabilityPredicate<T> b) where T : IProbable
		{
			return item => Mathf.Min(a(item), b(item));
		}
		/// <summary>
		/// With no predicates the result is float.MaxValue, the starting value.
		/// </summary>
		public static ProbabilityPredicate<T> Min<T>(params ProbabilityPredicate<T>[] predicates) where T : IProbable
		{
			return item =>
			{
				float result = float.MaxValue;

				foreach (var predicate in predicates)
				{
					result = Mathf.Min(result, predicate(item));
				}

				return result;
			};
		}
		public static ProbabilityPredicate<T> Max<T>(ProbabilityPredicate<T> a, ProbabilityPredicate<T> b) where T : IProbable
		{
			return item => Mathf.Max(a(item), b(item));
		}
		/// <summary>
		/// Starting at 0 means results never fall below zero, and no predicates gives 0.
		/// </summary>
		public static ProbabilityPredicate<T> Max<T>(params ProbabilityPredicate<T>[] predicates) where T : IProbable
		{
			return item =>
			{
				float result = 0f;

				foreach (var predicate in predicates)
				{
					result = Mathf.Max(result, predicate(item));
				}

				return result;
			};
		}
		/// <summary>
		/// Weights of 0.5 and 0.4 give 0.2, and a zero from either side excludes the item.
		/// </summary>
		public static ProbabilityPredicate<T> Mul<T>(ProbabilityPredicate<T> a, ProbabilityPredicate<T> b) where T : IProbable
		{
			return item => a(item) * b(item);
		}
		/// <summary>
		/// With no predicates every item gets weight 1.
		/// </summary>
		public static ProbabilityPredicate<T> Mul<T>(params ProbabilityPredicate<T>[] predicates) where T : IProbable
		{
			return item =>
			{
				float result = 1f;

				foreach (var predicate in predicates)
				{
					result *= predicate(item);
				}

				return result;
			};
		}
	}
}
