/*
 * Times removing one random set of distinct values from a HashSet<int> and from a List<int>, each
 * filled with 0 to targetCollectionSize-1, and logs both totals. Test builds the removal array
 * once and passes it to both timing methods, so both remove the same values. Each timing method
 * builds a fresh collection on every iteration and runs one Stopwatch only around the removals.
 * The build cost is left out, and the figure reported is the sum over all iterations. On the list
 * side, each value is found with a linear IndexOf and then removed through
 * ListUtility.RemoveBySwap.
 */
using System.Diagnostics;
using DALRITRO.Utilities;
using UnityEngine;

namespace Benchmarks
{
    public class HashSetVSListRemoveBenchmark : BaseBenchmark
    {
        [SerializeField]
        private int iterations = 10000;

        [SerializeField]
        private int targetCollectionSize = 100;

        [SerializeField]
        private int removedCollectionSize = 10;

        protected override void Test()
        {
            int[] removeArray = GetRemovedArray();

            UnityEngine.Debug.Log("Remove from HashSet = " + RemoveFromHashSet(removeArray) + " ms");
            UnityEngine.Debug.Log("Remove from List = " + RemoveFromList(removeArray) + " ms");
        }

        private System.Collections.Generic.HashSet<int> GetHashSet()
        {
            var hashSet = new System.Collections.Generic.HashSet<int>();

            for (int i = 0; i < targetCollectionSize; i++)
            {
                hashSet.Add(i);
            }

            return hashSet;
        }

        private System.Collections.Generic.List<int> GetList()
        {
            var list = new System.Collections.Generic.List<int>(targetCollectionSize);

            for (int i = 0; i < targetCollectionSize; i++)
            {
                list.Add(i);
            }

            return list;
        }

        /// <summary>
        /// Draws values without replacement: each pick is taken out of the pool, so the array holds
        /// distinct values. For example, with 100 and 10, the first index comes from [0,100), the
        /// next from [0,99), and so on. If removedCollectionSize is larger than
        /// targetCollectionSize, the pool empties and list[randomedIndex] throws.
        /// </summary>
        private int[] GetRemovedArray()
        {
            var list = new System.Collections.Generic.List<int>();

            for (int i = 0; i < targetCollectionSize; i++)
            {
                list.Add(i);
            }

            int[] removeArray = new int[removedCollectionSize];
            for (int i = 0; i < removedCollectionSize; i++)
            {
                int randomedIndex = Random.Range(0, list.Count);

                int randomValue = list[randomedIndex];
                list.RemoveAt(randomedIndex);

                removeArray[i] = randomValue;
            }

            return removeArray;
        }

        private long RemoveFromHashSet(int[] removeArray)
        {
            var stopwatch = new Stopwatch();

            for (int iter = 0; iter < iterations; iter++)
            {
                System.Collections.Generic.HashSet<int> hashSet = GetHashSet();

                // Start and Stop add to the same Stopwatch, so ElapsedMilliseconds covers every
                // iteration's removals but none of the GetHashSet calls.
                stopwatch.Start();

                for (int i = 0; i < removeArray.Length; i++)
                {
                    hashSet.Remove(removeArray[i]);
                }

                stopwatch.Stop();
            }

            return stopwatch.ElapsedMilliseconds;
        }

        private long RemoveFromList(int[] removeArray)
        {
            var stopwatch = new Stopwatch();

            for (int iter = 0; iter < iterations; iter++)
            {
                System.Collections.Generic.List<int> list = GetList();

                stopwatch.Start();

                for (int i = 0; i < removeArray.Length; i++)
                {
                    // Every value in removeArray is distinct and lies in
                    // 0..targetCollectionSize-1, so each one is found once per fresh list.
                    int index = IndexOf(list, removeArray[i]);
                    ListUtility.RemoveBySwap(list, index);
                }

                stopwatch.Stop();
            }

            return stopwatch.ElapsedMilliseconds;
        }

        /// <summary>
        /// Scans from the front with Count read once, and returns the first matching index, or -1
        /// if there is no match.
        /// </summary>
        private static int IndexOf(System.Collections.Generic.List<int> list, int value)
        {
            for (int i = 0, cnt = list.Count; i < cnt; ++i)
            {
                if (list[i] == value)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
