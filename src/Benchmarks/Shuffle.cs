/*
 * Builds one list of listLength random ints and compares the Shuffle extension against a LINQ
 * OrderBy on random keys. Each method gets its own copy of the list and runs iterations times. The
 * result is a mean time per call in milliseconds for each, and both are logged together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using DALRITRO.Utilities;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{

    public class Shuffle: BaseBenchmark
    {
        public int listLength = 100;
        public int iterations = 1000;

        protected override void Test()
        {
            List<int> originalList = GenerateList(listLength, 0, listLength);

            // Copies give both methods the same starting values.
            double manualTime = Manual( new List<int>(originalList) );
            double linqTime = Linq( new List<int>(originalList) );

            Debug.Log( "List<int> shuffling results:" );
            Debug.LogFormat( "Manual shuffle {0:F3} ms; LINQ shuffle {1:F3} ms", manualTime, linqTime );
        }

        private List<int> GenerateList(int length, int rndMin, int rndMax)
        {
            List<int> list = new List<int>( length );
            for (int i = 0; i < length; i++)
            {
                // The int overload of Random.Range excludes the upper bound, so values fall in
                // 0..listLength-1 and may repeat.
                list.Add( UnityEngine.Random.Range( rndMin, rndMax ) );
            }

            return list;
        }

        private double Manual(List<int> list)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            for (int i = 0; i < iterations; i++)
            {
                // Each call works on the list left by the previous iteration.
                list.Shuffle();
            }
            stopwatch.Stop();
            // Divides whole milliseconds by the count to get a mean per call. For example, 1500 ms
            // over 1000 iterations gives 1.5.
            return stopwatch.ElapsedMilliseconds / (double)iterations;
        }

        private double Linq(List<int> list)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            for (int i = 0; i < iterations; i++)
            {
                // OrderBy sorts by a fresh Random.value for each element, and ToList builds a new
                // list. The source list is left unchanged, so every iteration starts from the same
                // order.
                list.OrderBy( (x) => UnityEngine.Random.value ).ToList();
            }

            stopwatch.Stop();
            return stopwatch.ElapsedMilliseconds / (double)iterations;
        }
    }
}
