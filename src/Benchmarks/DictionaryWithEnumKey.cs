/*
 * Times one million random lookups against three dictionaries that hold the same ten enum keys:
 * one keyed by the enum cast to int, one keyed by the enum with the default comparer, and one
 * keyed by the enum with a custom struct comparer. Test runs the three measurements in that order
 * and logs their elapsed milliseconds together. Each measurement clears and refills its own
 * dictionary first, so repeated runs start from the same key set.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using DALRITRO.Utilities.Components;
using UnityEngine;

namespace Benchmarks
{
    public class DictionaryWithEnumKey : BaseBenchmark
    {
        /// <summary>
        /// Capacity comes from dictSize, the enum's member count (10). Static fields are
        /// initialized before any instance exists, so the value is ready when this initializer
        /// runs.
        /// </summary>
        private Dictionary<int, int> intDict = new Dictionary<int, int>(dictSize);
        private Dictionary<TEnum, int> pureEnumDict = new Dictionary<TEnum, int>(dictSize);

        /// <summary>
        /// Same capacity, but TEnumComp supplies equality and hashing instead of the default
        /// comparer for the enum.
        /// </summary>
        private Dictionary<TEnum, int> optEnumDict =
            new Dictionary<TEnum, int>(dictSize, new TEnumComp());

        private const int iterNum = 1000000;
        private static readonly int dictSize = System.Enum.GetValues(typeof(TEnum)).Length;

        /// <summary>
        /// Equality and hashing work directly on the enum's integer value, so Five hashes to 5 and
        /// the ten members never share a hash.
        /// </summary>
        private struct TEnumComp : IEqualityComparer<TEnum>
        {
            public bool Equals(TEnum l, TEnum r)
            {
                return l == r;
            }

            public int GetHashCode(TEnum e)
            {
                return (int)e;
            }
        }

        private enum TEnum
        {
            Zero,
            One,
            Two,
            Three,
            Four,
            Five,
            Six,
            Seven,
            Eight,
            Nine,
        }

        protected override void Test()
        {
            var intDictTime = TestIntDict();
            var pureEnumDictTime = TestPureEnumDict();
            var optEnumDictTime = TestOptEnumDict();

            Debug.LogFormat(
                "Int time: {0}ms\nPure enum time: {1}ms\nOpt enum time: {2}ms",
                intDictTime,
                pureEnumDictTime,
                optEnumDictTime
            );
        }

        private long TestIntDict()
        {
            intDict.Clear();
            foreach (var value in EnumUtility.GetValues<TEnum>())
            {
                // Random.Range with int arguments excludes the upper bound, so each stored value
                // lies between 0 and 9.
                intDict.Add((int)value, Random.Range(0, dictSize));
            }

            var score = 0;
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            for (var i = 0; i < iterNum; i++)
            {
                // Key generation sits inside the timed loop, so every reported time includes
                // EnumUtility.Random as well as the lookup. score only consumes each lookup
                // result.
                TEnum key = EnumUtility.Random<TEnum>();
                score += intDict[(int)key];
            }
            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestPureEnumDict()
        {
            pureEnumDict.Clear();
            foreach (var value in EnumUtility.GetValues<TEnum>())
            {
                pureEnumDict.Add(value, Random.Range(0, dictSize));
            }

            var score = 0;
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            for (var i = 0; i < iterNum; i++)
            {
                TEnum key = EnumUtility.Random<TEnum>();
                score += pureEnumDict[key];
            }
            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestOptEnumDict()
        {
            optEnumDict.Clear();
            foreach (var value in EnumUtility.GetValues<TEnum>())
            {
                optEnumDict.Add(value, Random.Range(0, dictSize));
            }

            var score = 0;
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            for (var i = 0; i < iterNum; i++)
            {
                TEnum key = EnumUtility.Random<TEnum>();
                score += optEnumDict[key];
            }
            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
