/*
 * Times three ways of sorting the same 10,000 random integers and logs each result in
 * milliseconds. Test builds one source list and gives each timing method its own copy, so every
 * sort starts from the same unsorted order; each stopwatch wraps only the sort call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

namespace Benchmarks
{
	public class SortAlgorithms : BaseBenchmark
	{
		protected override void Test()
		{
			List<int> testList = GenerateList(10000, 0, 100000);

			long bubbleMs = BubbleSortTest(new List<int>(testList));
			long quickMs = QuickSortTest(new List<int>(testList));
			long nativeMs = NativeSortTest(new List<int>(testList));

			UnityEngine.Debug.Log("List<int> sort results: Bubble sort = " + bubbleMs + ", Quick sort = " + quickMs + ", Native sort = " + nativeMs);
		}

		private List<int> GenerateList(int length, int rndMin, int rndMax)
		{
			List<int> list = new List<int>(length);

			for (int i = 0; i < length; i++)
			{
				// With int arguments Range excludes the maximum, so values fall from 0 to 99,999.
				list.Add(UnityEngine.Random.Range(rndMin, rndMax));
			}

			return list;
		}

		private long BubbleSortTest(List<int> list)
		{
			Stopwatch sw = Stopwatch.StartNew();

			DALRITRO.Utilities.IListUtility.BubbleSort(list);

			sw.Stop();
			return sw.ElapsedMilliseconds;
		}

		private long QuickSortTest(List<int> list)
		{
			Stopwatch sw = Stopwatch.StartNew();

			// Passes the first and last index, 0 and 9999 for this list.
			DALRITRO.Utilities.IListUtility.QuickSort(list, 0, list.Count - 1);

			sw.Stop();
			return sw.ElapsedMilliseconds;
		}

		private long NativeSortTest(List<int> list)
		{
			Stopwatch sw = Stopwatch.StartNew();

			list.Sort();

			sw.Stop();
			return sw.ElapsedMilliseconds;
		}
	}
}
