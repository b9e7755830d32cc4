/*
 * Times four ways of walking a collection of plain objects: an indexed for and a foreach over an
 * array, and the same two over a List. Each walk is repeated for the configured number of passes.
 * Test builds the array and the list once and calls all four measurements once to warm them up. It
 * then measures all four again and logs the elapsed times.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{
    public partial class ForVSForeachBenchmark : BaseBenchmark
    {
        /// <summary>
        /// Number of full passes over the collection per measurement. With the defaults each
        /// measurement visits 500000 × 1000 = 500 million elements.
        /// </summary>
        public int iterations = 500000;
        public int collectionSize = 1000;

        protected override void Test()
        {
            object[] array = CreateArray<object>();
            List<object> list = CreateList<object>();

            // Warm UP
            ForArray(array);
            ForList(list);
            ForeachArray(array);
            ForeachList(list);

            // Actual TEST
            var forArray = ForArray(array);
            // Return values of the second pass are logged so the loops can be compared.
            var forList = ForList(list);
            var foreachArray = ForeachArray(array);
            var foreachList = ForeachList(list);
            Debug.Log($"For array: {forArray} ms, For list: {forList} ms, Foreach array: {foreachArray} ms, Foreach list: {foreachList} ms");
        }

        /// <summary>
        /// The new() constraint lets the array be filled with distinct default-constructed
        /// instances; Test uses object for T.
        /// </summary>
        private T[] CreateArray<T>() where T : new()
        {
            T[] array = new T[collectionSize];
            for (int i = 0; i < collectionSize; i++)
            {
                array[i] = new T();
            }

            return array;
        }

        private List<T> CreateList<T>() where T : new()
        {
            List<T> list = new List<T>(collectionSize);
            for (int i = 0; i < collectionSize; i++)
            {
                list.Add(new T());
            }

            return list;
        }

        /// <summary>
        /// Count is read once before the loops, so the inner bound is a local rather than a
        /// property read per element.
        /// </summary>
        private long ForList<T>(List<T> list)
        {
            var sw = Stopwatch.StartNew();
            int count = list.Count;
            for (int it1 = 0; it1 < iterations; it1++)
            {
                for (int it2 = 0; it2 < count; it2++)
                {
                    T e = list[it2];
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long ForeachArray<T>(T[] array)
        {
            var sw = Stopwatch.StartNew();
            for (int it1 = 0; it1 < iterations; it1++)
            {
                foreach (var t in array)
                {
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long ForeachList<T>(List<T> list)
        {
            var sw = Stopwatch.StartNew();
            for (int it1 = 0; it1 < iterations; it1++)
            {
                // The empty body still drives List<T>'s enumerator, which checks on each step that
                // the list has not been modified.
                foreach (var e in list)
                {
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
