/*
 * Compares four ways of turning a 64-member enum value into its name: Enum.ToString, the
 * EnumUtility ToName extension, a lookup in a dictionary filled with ToName results, and a
 * hand-written switch. Test draws one random value, times each approach on that same value for the
 * configured iteration count, and then runs an integrity pass over fresh random values. It logs
 * all four times plus whether the three direct methods agreed. The dictionary test refills its
 * cache before starting the stopwatch, so only the lookups are timed.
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
    public class EnumToStringBenchmark : BaseBenchmark
    {
        /// <summary>
        /// Members carry implicit values 0 through 63. A member added here without a matching case
        /// in GetNaiveName falls to its default branch, which TestIntegrity reports as a mismatch
        /// once that member is drawn.
        /// </summary>
        private enum SomeEnum
        {
            One,
            Two,
            Three,
            T4,
            T5,
            T6,
            T7,
            T8,
            T9,
            T10,
            T11,
            T12,
            T13,
            T14,
            T15,
            T16,
            T17,
            T18,
            T19,
            T20,
            T21,
            T22,
            T23,
            T24,
            T25,
            T26,
            T27,
            T28,
            T29,
            T30,
            T31,
            T32,
            T33,
            T34,
            T35,
            T36,
            T37,
            T38,
            T39,
            T40,
            T41,
            T42,
            T43,
            T44,
            T45,
            T46,
            T47,
            T48,
            T49,
            T50,
            T51,
            T52,
            T53,
            T54,
            T55,
            T56,
            T57,
            T58,
            T59,
            T60,
            T61,
            T62,
            T63,
            T64
        }

        /// <summary>
        /// Equality and hash both use the underlying integer, so the 64 members hash to 0..63 with
        /// no collisions.
        /// </summary>
        private struct SomeEnumComparer : IEqualityComparer<SomeEnum>
        {
            public bool Equals(SomeEnum x, SomeEnum y)
            {
                return x == y;
            }

            public int GetHashCode(SomeEnum obj)
            {
                return (int)obj;
            }
        }

        /// <summary>
        /// Filled only by CacheEnumNames. The indexer in TestDictionaryLookup throws
        /// KeyNotFoundException for any key the cache lacks.
        /// </summary>
        private Dictionary<SomeEnum, string> cachedEnumNames =
            new Dictionary<SomeEnum, string>(new SomeEnumComparer());

        /// <summary>
        /// Shared by every timed loop and by TestIntegrity, which draws this many random values.
        /// </summary>
        public int iterations = 10000;

        protected override void Test()
        {
            // One value is drawn per run and reused by all four timings, so they all convert the
            // same member; which member that is can differ between runs.
            SomeEnum randomEnum = EnumUtility.Random<SomeEnum>();

            long toStr = TestToString(randomEnum);
            long getName = TestGetName(randomEnum);
            long dictLookup = TestDictionaryLookup(randomEnum);
            long naiveGetName = TestGetNaiveName(randomEnum);
            // Runs after the timings and is not itself timed.
            bool integrity = TestIntegrity();

            Debug.Log("ToString = " + toStr + " ms");
            Debug.Log("GetName = " + getName + " ms");
            Debug.Log("DictLookup = " + dictLookup + " ms");
            Debug.Log("GetNaiveName = " + naiveGetName + " ms");
            Debug.Log("Integrity: " + integrity);
        }

        /// <summary>
        /// Returns false at the first value whose ToName result differs from ToString or from
        /// GetNaiveName, and true if every iteration agrees. Values are drawn at random, so a
        /// member that is never drawn is never checked.
        /// </summary>
        private bool TestIntegrity()
        {
            for (int i = 0; i < iterations; i++)
            {
                SomeEnum randomEnum = EnumUtility.Random<SomeEnum>();
                string toStr = randomEnum.ToString();
                string getName = randomEnum.ToName();
                string naiveGetName = GetNaiveName(randomEnum);

                if (getName != toStr || getName != naiveGetName)
                {
                    return false;
                }
            }

            return true;
        }

        private long TestToString(SomeEnum e)
        {
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                // The string goes into an unused local; the loop exists only to repeat the call on
                // one value.
                string str = e.ToString();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestGetName(SomeEnum e)
        {
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                string str = e.ToName();
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestDictionaryLookup(SomeEnum e)
        {
            // Building the cache before StartNew keeps its cost out of the measurement.
            CacheEnumNames();
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                string str = cachedEnumNames[e];
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        private long TestGetNaiveName(SomeEnum e)
        {
            var sw = Stopwatch.StartNew();
            for (var i = 0; i < iterations; i++)
            {
                string str = GetNaiveName(e);
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }

        /// <summary>
        /// Maps each declared member to a compile-time constant through nameof, for example
        /// SomeEnum.T7 yields "T7", so no reflection or string building happens at call time.
        /// </summary>
        private string GetNaiveName(SomeEnum e)
        {
            switch (e)
            {
                case SomeEnum.One:
                    return nameof(SomeEnum.One);
                case SomeEnum.Two:
                    return nameof(SomeEnum.Two);
                case SomeEnum.Three:
                    return nameof(SomeEnum.Three);
                case SomeEnum.T4:
                    return nameof(SomeEnum.T4);
                case SomeEnum.T5:
                    return nameof(SomeEnum.T5);
                case SomeEnum.T6:
                    return nameof(SomeEnum.T6);
                case SomeEnum.T7:
                    return nameof(SomeEnum.T7);
                case SomeEnum.T8:
                    return nameof(SomeEnum.T8);
                case SomeEnum.T9:
                    return nameof(SomeEnum.T9);
                case SomeEnum.T10:
                    return nameof(SomeEnum.T10);
                case SomeEnum.T11:
                    return nameof(SomeEnum.T11);
                case SomeEnum.T12:
                    return nameof(SomeEnum.T12);
                case SomeEnum.T13:
                    return nameof(SomeEnum.T13);
                case SomeEnum.T14:
                    return nameof(SomeEnum.T14);
                case SomeEnum.T15:
                    return nameof(SomeEnum.T15);
                case SomeEnum.T16:
                    return nameof(SomeEnum.T16);
                case SomeEnum.T17:
                    return nameof(SomeEnum.T17);
                case SomeEnum.T18:
                    return nameof(SomeEnum.T18);
                case SomeEnum.T19:
                    return nameof(SomeEnum.T19);
                case SomeEnum.T20:
                    return nameof(SomeEnum.T20);
                case SomeEnum.T21:
                    return nameof(SomeEnum.T21);
                case SomeEnum.T22:
                    return nameof(SomeEnum.T22);
                case SomeEnum.T23:
                    return nameof(SomeEnum.T23);
                case SomeEnum.T24:
                    return nameof(SomeEnum.T24);
                case SomeEnum.T25:
                    return nameof(SomeEnum.T25);
                case SomeEnum.T26:
                    return nameof(SomeEnum.T26);
                case SomeEnum.T27:
                    return nameof(SomeEnum.T27);
                case SomeEnum.T28:
                    return nameof(SomeEnum.T28);
                case SomeEnum.T29:
                    return nameof(SomeEnum.T29);
                case SomeEnum.T30:
                    return nameof(SomeEnum.T30);
                case SomeEnum.T31:
                    return nameof(SomeEnum.T31);
                case SomeEnum.T32:
                    return nameof(SomeEnum.T32);
                case SomeEnum.T33:
                    return nameof(SomeEnum.T33);
                case SomeEnum.T34:
                    return nameof(SomeEnum.T34);
                case SomeEnum.T35:
                    return nameof(SomeEnum.T35);
                case SomeEnum.T36:
                    return nameof(SomeEnum.T36);
                case SomeEnum.T37:
                    return nameof(SomeEnum.T37);
                case SomeEnum.T38:
                    return nameof(SomeEnum.T38);
                case SomeEnum.T39:
                    return nameof(SomeEnum.T39);
                case SomeEnum.T40:
                    return nameof(SomeEnum.T40);
                case SomeEnum.T41:
                    return nameof(SomeEnum.T41);
                case SomeEnum.T42:
                    return nameof(SomeEnum.T42);
                case SomeEnum.T43:
                    return nameof(SomeEnum.T43);
                case SomeEnum.T44:
                    return nameof(SomeEnum.T44);
                case SomeEnum.T45:
                    return nameof(SomeEnum.T45);
                case SomeEnum.T46:
                    return nameof(SomeEnum.T46);
                case SomeEnum.T47:
                    return nameof(SomeEnum.T47);
                case SomeEnum.T48:
                    return nameof(SomeEnum.T48);
                case SomeEnum.T49:
                    return nameof(SomeEnum.T49);
                case SomeEnum.T50:
                    return nameof(SomeEnum.T50);
                case SomeEnum.T51:
                    return nameof(SomeEnum.T51);
                case SomeEnum.T52:
                    return nameof(SomeEnum.T52);
                case SomeEnum.T53:
                    return nameof(SomeEnum.T53);
                case SomeEnum.T54:
                    return nameof(SomeEnum.T54);
                case SomeEnum.T55:
                    return nameof(SomeEnum.T55);
                case SomeEnum.T56:
                    return nameof(SomeEnum.T56);
                case SomeEnum.T57:
                    return nameof(SomeEnum.T57);
                case SomeEnum.T58:
                    return nameof(SomeEnum.T58);
                case SomeEnum.T59:
                    return nameof(SomeEnum.T59);
                case SomeEnum.T60:
                    return nameof(SomeEnum.T60);
                case SomeEnum.T61:
                    return nameof(SomeEnum.T61);
                case SomeEnum.T62:
                    return nameof(SomeEnum.T62);
                case SomeEnum.T63:
                    return nameof(SomeEnum.T63);
                case SomeEnum.T64:
                    return nameof(SomeEnum.T64);
                // Reached only by values outside the declared members, such as an arbitrary
                // integer cast to SomeEnum. The string returned here matches no member name.
                default:
                    return "wtf";
            }
        }

        /// <summary>
        /// Rebuilds the cache from Enum.GetValues, storing the ToName result for each member.
        /// Clearing first lets a repeated call avoid the exception that Dictionary.Add throws on a
        /// duplicate key.
        /// </summary>
        private void CacheEnumNames()
        {
            cachedEnumNames.Clear();
            var enums = Enum.GetValues(typeof(SomeEnum));
            foreach (SomeEnum key in enums)
            {
                cachedEnumNames.Add(key, key.ToName());
            }
        }
    }
}
