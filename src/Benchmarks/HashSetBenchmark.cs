/*
 * Times three HashSet<Payload> operations, each repeated for the configured count: clearing and
 * refilling a set from a prepared array, copying that set into a new one, and merging it into a
 * second set with UnionWith. Both sets compare Payload by weight through a struct comparer. The
 * tests run in order and share state, because the copy and union tests use the set that the fill
 * test left filled.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities.Components;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{
    public class HashSetBenchmark : BaseBenchmark
    {
        private HashSet<Payload> hashset = new HashSet<Payload>(new PayloadComparer());
        /// <summary>
        /// Never cleared, so after the first UnionWith it already holds every weight, and later
        /// unions only meet entries it already has.
        /// </summary>
        private HashSet<Payload> emptyHashset = new HashSet<Payload>(new PayloadComparer());
        public int fillAmount = 20;
        public int iterations = 10000;
        private Payload[] prepared;

        protected override void Test()
        {
            var fillTime = TestFill();
            var copyTime = TestCopy();
            var unionTime = TestUnion();

            Debug.Log("Fill = " + fillTime + " ms");
            Debug.Log("Copy = " + copyTime + " ms");
            Debug.Log("Union = " + unionTime + " ms");
        }

        private class Payload
        {
            public int weight;

            public Payload(int weight)
            {
                this.weight = weight;
            }
        }

        /// <summary>
        /// Equality and hash use weight alone, so two Payload instances with the same weight count
        /// as one entry.
        /// </summary>
        private struct PayloadComparer : IEqualityComparer<Payload>
        {
            public bool Equals(Payload x, Payload y)
            {
                return x.weight == y.weight;
            }

            public int GetHashCode(Payload obj)
            {
                return obj.weight;
            }
        }

        private void Prefill()
        {
            // Weights run from 0 to fillAmount - 1, which is 0..19 by default, so all entries are
            // distinct and the filled set holds fillAmount items.
            prepared = new Payload[fillAmount];
            for (int i = 0; i < fillAmount; i++)
            {
                var model = new Payload(i);
                prepared[i] = model;
            }
        }

        private long TestFill()
        {
            Prefill();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                FillHashset();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestCopy()
        {
            Prefill();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                CopyHashset();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestUnion()
        {
            Prefill();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                UnionHashset();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private void FillHashset()
        {
            hashset.Clear();
            for (int i = 0, max = prepared.Length; i < max; ++i)
            {
                hashset.Add(prepared[i]);
            }
        }

        private void CopyHashset()
        {
            // Copying through the constructor allocates a new set on each iteration and discards
            // it.
            _ = new HashSet<Payload>(hashset);
        }

        private void UnionHashset()
        {
            emptyHashset.UnionWith(hashset);
        }
    }
}
