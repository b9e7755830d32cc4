/*
 * Compares two ways of reaching the element at a random position in a HashSet<int> that holds
 * 0..collectionSize-1: LINQ ElementAt and a manual foreach that counts up to the position. The
 * random positions are generated once before either timing starts. Both tests therefore visit the
 * same sequence of positions, and the cost of generating them stays outside the stopwatch.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Benchmarks
{
    public class HashSetRandomBenchmark : BaseBenchmark
    {
        [SerializeField] private int iterations = 10000;
        [SerializeField] private int collectionSize = 100;

        protected override void Test()
        {
            int[] rndIndexes = GetRandomIndexes();

            UnityEngine.Debug.Log("LINQ random = " + LINQ_Random(rndIndexes) + " ms");
            UnityEngine.Debug.Log("Manual random = " + Manual_Random(rndIndexes) + " ms");
        }

        private int[] GetRandomIndexes()
        {
            var result = new int[iterations];
            for (int i = 0; i < iterations; i++)
            {
                // Range excludes its upper bound, so every position is valid for a set of
                // collectionSize elements.
                result[i] = Random.Range(0, collectionSize);
            }

            return result;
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

        private long LINQ_Random(int[] rndIndexes)
        {
            HashSet<int> set = GetHashSet();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                // Only the lookup is kept. Its cost grows with the position because a HashSet
                // offers no index and ElementAt has to enumerate up to it.
                _ = set.ElementAt(rndIndexes[i]);
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long Manual_Random(int[] rndIndexes)
        {
            HashSet<int> set = GetHashSet();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                int rnd = rndIndexes[i];
                int it = 0;
                // Stops on the element at position rnd; for rnd = 3 it steps past three elements
                // and breaks on the fourth.
                foreach (var _ in set)
                {
                    if (it == rnd)
                    {
                        break;
                    }

                    it++;
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
