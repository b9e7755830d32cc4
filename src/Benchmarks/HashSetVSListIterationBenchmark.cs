/*
 * Times repeated full passes over collectionSize integers (100 by default) held in a HashSet
 * walked with foreach and in a List walked with an indexed for loop, then logs both durations.
 * Each collection is built before its stopwatch starts, so only the iteration is timed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Benchmarks
{
    public class HashSetVSListIterationBenchmark : BaseBenchmark
    {
        /// <summary>
        /// Serialized so both values can be set in the Inspector; iterations is the number of full
        /// passes per measurement.
        /// </summary>
        [SerializeField] private int iterations = 10000;
        [SerializeField] private int collectionSize = 100;

        protected override void Test()
        {
            UnityEngine.Debug.Log("Iterate HashSet = " + IterateHashSet() + " ms");
            UnityEngine.Debug.Log("Iterate List = " + IterateList() + " ms");
        }

        private HashSet<int> GetHashSet()
        {
            var list = new HashSet<int>();
            for (int i = 0; i < collectionSize; i++)
            {
                list.Add(i);
            }

            return list;
        }

        private List<int> GetList()
        {
            var list = new List<int>(collectionSize);
            for (int i = 0; i < collectionSize; i++)
            {
                list.Add(i);
            }

            return list;
        }

        private long IterateHashSet()
        {
            HashSet<int> set = GetHashSet();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                // The empty body still runs the set's enumerator over every entry.
                foreach (var _ in set)
                {
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long IterateList()
        {
            List<int> list = GetList();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                // list.Count is read on each step, unlike the hoisted count in ForList; the
                // element itself is discarded.
                for (int it = 0; it < list.Count; it++)
                {
                    _ = list[it];
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
