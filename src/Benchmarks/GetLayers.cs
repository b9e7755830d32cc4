/*
 * Compares three implementations that turn a LayerMask into the indexes of its set bits. The first
 * refills a shared List and copies it out with ToArray, the second yields indexes lazily, and the
 * third writes into a shared 32-slot buffer and copies out the used part. Test first times calls
 * whose results are ignored, then times calls whose results are summed, and logs milliseconds for
 * both rounds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{
    public class GetLayers : BaseBenchmark
    {
        private const int kDefaultIterations = 10000;

        /// <summary>
        /// Serialized so it can be set in the Inspector; kDefaultIterations only supplies the
        /// starting value.
        /// </summary>
        [SerializeField] private int _iterations = kDefaultIterations;
        [SerializeField] private LayerMask _mask;

        protected override void Test()
        {
            TestNoUsage();
            TestWithUsage();
        }

        #region No usage

        private void TestNoUsage()
        {
            long original = TestNoUsage(Original.GetLayers);
            long kindaOptimized = TestNoUsage(KindaOptimized.GetLayers);
            long optimized = TestNoUsage(Optimized.GetLayers);

            Debug.Log($"NoUsage results:\n" +
                      $"Original = {original}ms KindaOptimized = {kindaOptimized}ms Optimized = {optimized}ms");
        }

        /// <summary>
        /// Return values are discarded. For KindaOptimized the call only creates its iterator,
        /// because an iterator method runs none of its body until it is enumerated, so that number
        /// leaves out the bit loop.
        /// </summary>
        private long TestNoUsage(Func<LayerMask, object> method)
        {
            var sw = Stopwatch.StartNew();
            for (int iteration = 0; iteration < _iterations; iteration++)
            {
                method(_mask);
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        #endregion

        #region With usage

        private void TestWithUsage()
        {
            long original = TestWithUsageOriginal();
            long kindaOptimized = TestWithUsageKindaOptimized();
            long optimized = TestWithUsageOptimized();
            Debug.Log($"WithUsage results:\n" +
                      $"Original = {original}ms KindaOptimized = {kindaOptimized}ms Optimized = {optimized}ms");
        }

        private long TestWithUsageOriginal()
        {
            var sw = Stopwatch.StartNew();
            // Summing every returned index makes each variant produce and use its full result; the
            // total itself is not used.
            int usageFake = 0;
            for (int iteration = 0; iteration < _iterations; iteration++)
            {
                int[] layers = Original.GetLayers(_mask);
                for (int i = 0, max = layers.Length; i < max; i++)
                {
                    usageFake += layers[i];
                }
            }

            sw.Stop();

            return sw.ElapsedMilliseconds;
        }

        private long TestWithUsageKindaOptimized()
        {
            var sw = Stopwatch.StartNew();
            int usageFake = 0;
            for (int iteration = 0; iteration < _iterations; iteration++)
            {
                // Enumerating here runs the lazy bit loop, so this timing includes the work that
                // the no-usage round skips for this variant.
                foreach (var layer in KindaOptimized.GetLayers(_mask))
                {
                    usageFake += layer;
                }
            }

            sw.Stop();

            return sw.ElapsedMilliseconds;
        }

        private long TestWithUsageOptimized()
        {
            var sw = Stopwatch.StartNew();
            int usageFake = 0;
            for (int iteration = 0; iteration < _iterations; iteration++)
            {
                int[] layers = Optimized.GetLayers(_mask);
                for (int i = 0, max = layers.Length; i < max; i++)
                {
                    usageFake += layers[i];
                }
            }

            sw.Stop();

            return sw.ElapsedMilliseconds;
        }

        #endregion

        #region Versions

        private static class Original
        {
            private const int kLayersCount = 32;
            /// <summary>
            /// Shared by all calls and emptied at the start of each, so it holds only the latest
            /// result; callers receive a new array from ToArray.
            /// </summary>
            private static readonly List<int> kLayers = new List<int>(kLayersCount);

            public static int[] GetLayers(LayerMask layerMask)
            {
                ICollectionUtility.ClearIfNotEmpty(kLayers);

                for (int i = 0; i < kLayersCount; ++i)
                {
                    // The OR leaves the mask unchanged exactly when bit i is already set. For mask
                    // 5, i = 0 and i = 2 match, while i = 1 gives 7 and is skipped, so the result
                    // is {0, 2}.
                    if (layerMask == (layerMask | (1 << i)))
                    {
                        kLayers.Add(i);
                    }
                }

                return kLayers.ToArray();
            }
        }

        private static class KindaOptimized
        {
            private const int kLayersCount = 32;

            public static IEnumerable<int> GetLayers(LayerMask layerMask)
            {
                for (int i = 0; i < kLayersCount; ++i)
                {
                    if (layerMask == (layerMask | (1 << i)))
                    {
                        yield return i;
                    }
                }
            }
        }

        private static class Optimized
        {
            private const int kLayersCount = 32;
            private static int[] kLayers = new int[kLayersCount];

            public static int[] GetLayers(LayerMask layerMask)
            {
                // The two-argument overload fills the shared 32-slot buffer and returns the count.
                // With this buffer the count is never negative, so the copy branch runs and the
                // caller gets an array of exactly that length.
                int layerCount = GetLayers(layerMask, kLayers);
                if (layerCount >= 0)
                {
                    var result = new int[layerCount];
                    Array.Copy(kLayers, result, layerCount);
                    return result;
                }

                return null;
            }

            public static int GetLayers(LayerMask layerMask, int[] layers)
            {
                // A buffer shorter than 32 slots cannot hold a mask with every bit set, so -1
                // reports that it is too small before anything is written.
                if (layers.Length < kLayersCount)
                {
                    return -1;
                }

                int layerCount = 0;
                for (int i = 0; i < kLayersCount; ++i)
                {
                    if (layerMask == (layerMask | (1 << i)))
                    {
                        // Indexes are written in ascending order from slot 0; slots past the
                        // returned count keep values from earlier calls.
                        layers[layerCount++] = i;
                    }
                }

                return layerCount;
            }
        }

        #endregion
    }
}
