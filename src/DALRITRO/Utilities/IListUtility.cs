using System;
using System.Collections.Generic;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Random picks, shuffling, filling and sorting for arrays and lists.
	/// </summary>
	public static class IListUtility
	{
		/// <summary>
		/// A uniformly chosen element; the list must not be empty.
		/// </summary>
		public static T Random<T>(this IList<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		/// <summary>
		/// A uniformly chosen element, with its index written to index; the list must not be empty.
		/// </summary>
		public static T Random<T>(this IList<T> list, ref int index)
		{
			index = UnityEngine.Random.Range(0, list.Count);
			return list[index];
		}

		/// <summary>
		/// Whether index is a valid index of the list, in [0, Count).
		/// </summary>
		public static bool IsInRange<T>(this IList<T> list, int index)
		{
			return index >= 0 && index < list.Count;
		}

		/// <summary>
		/// Exchanges the elements at the two indices.
		/// </summary>
		public static void Swap<T>(this IList<T> list, int first, int second)
		{
			T temp = list[first];
			list[first] = list[second];
			list[second] = temp;
		}

		/// <summary>
		/// A uniformly chosen index in [0, Count).
		/// </summary>
		public static int RandomIndex<T>(this IList<T> list)
		{
			return UnityEngine.Random.Range(0, list.Count);
		}

		/// <summary>
		/// Fisher-Yates shuffle in place.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; --i)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		/// <summary>
		/// Shuffles only some elements: each index, with the given chance (0 to 1), trades places
		/// with a uniformly chosen index, so the order is mostly kept with some elements moved.
		/// </summary>
		public static void PartialShuffle<T>(this IList<T> list, float probability)
		{
			for (int i = 0, count = list.Count; i < count; ++i)
			{
				if (UnityEngine.Random.value < probability)
				{
					int j = UnityEngine.Random.Range(0, count);
					T temp = list[i];
					list[i] = list[j];
					list[j] = temp;
				}
			}
		}

		/// <summary>
		/// Sets every element to value.
		/// </summary>
		public static void Populate<T>(this IList<T> list, T value)
		{
			for (int i = 0, count = list.Count; i < count; ++i)
			{
				list[i] = value;
			}
		}

		/// <summary>
		/// An element picked with chance proportional to its probability; default when all are zero.
		/// </summary>
		public static T GetItemByProbabilities<T>(this IList<T> probables) where T : IProbable
		{
			return RandomUtility.GetItemByProbabilities(probables);
		}

		public static void BubbleSort<T>(IList<T> list) where T : IComparable<T>
		{
			for (int end = list.Count - 1; end > 0; --end)
			{
				bool swapped = false;
				for (int i = 0; i < end; ++i)
				{
					if (list[i].CompareTo(list[i + 1]) > 0)
					{
						T temp = list[i];
						list[i] = list[i + 1];
						list[i + 1] = temp;
						swapped = true;
					}
				}
				if (!swapped)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Sorts the elements from index left to index right, both included.
		/// </summary>
		public static void QuickSort<T>(IList<T> list, int left, int right) where T : IComparable<T>
		{
			while (left < right)
			{
				T pivot = list[left + (right - left) / 2];
				int i = left;
				int j = right;

				while (i <= j)
				{
					while (list[i].CompareTo(pivot) < 0)
					{
						++i;
					}
					while (list[j].CompareTo(pivot) > 0)
					{
						--j;
					}
					if (i <= j)
					{
						T temp = list[i];
						list[i] = list[j];
						list[j] = temp;
						++i;
						--j;
					}
				}

				// Recurse into the smaller part and loop on the larger one to keep the stack shallow.
				if (j - left < right - i)
				{
					QuickSort(list, left, j);
					left = i;
				}
				else
				{
					QuickSort(list, i, right);
					right = j;
				}
			}
		}
	}
}
