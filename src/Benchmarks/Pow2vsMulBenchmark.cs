/*
 * Compares timings for float work. TestPow2 calls Mathf.Pow(a, 2) iterations times and discards
 * the result. TestMul runs a loop of the same count on its own Stopwatch. Both start from
 * kDefaultOpBase, and the two millisecond figures are logged.
 */
using System.Diagnostics;
using UnityEngine;

namespace Benchmarks
{
	public class Pow2vsMulBenchmark : BaseBenchmark
	{
		private const float kDefaultOpBase = 1.234f;

		[SerializeField]
		private int iterations = 10000000;

		protected override void Test()
		{
			UnityEngine.Debug.Log( "Pow2 = " + TestPow2() + " ms" );
			UnityEngine.Debug.Log( "Mul = " + TestMul() + " ms" );
		}

		private long TestPow2()
		{
			Stopwatch stopwatch = Stopwatch.StartNew();

			float a = kDefaultOpBase;

			for( int i = 0; i < iterations; i++ )
			{
				Mathf.Pow( a, 2.0f );
			}

			stopwatch.Stop();
			return stopwatch.ElapsedMilliseconds;
		}

		private long TestMul()
		{
			Stopwatch stopwatch = Stopwatch.StartNew();

			float a = kDefaultOpBase;

			for( int i = 0; i < iterations; i++ )
			{
			}

			stopwatch.Stop();
			return stopwatch.ElapsedMilliseconds;
		}
	}
}
