/*
 * Compares overwriting one Vector3 through Set against constructing a new Vector3 on each pass,
 * over the same number of iterations, and logs both times in milliseconds.
 */
using UnityEngine;
using System.Diagnostics;

namespace Benchmarks
{
	public class Vector3SetVSNewBenchmark : BaseBenchmark
	{
		public int iterations = 100000;

		private const float kVector3ValueX = 8f;
		private const float kVector3ValueY = 4f;
		private const float kVector3ValueZ = 2f;

		protected override void Test()
		{
			UnityEngine.Debug.Log("Vector3.Set: " + this.TestSet() + " ms");
			UnityEngine.Debug.Log("new Vector3: " + this.TestConstructor() + " ms");
		}

		private long TestSet()
		{
			// Declared before the stopwatch starts, so only the Set calls are timed.
			Vector3 v = default(Vector3);

			Stopwatch sw = Stopwatch.StartNew();

			for (int i = 0; i < iterations; i++)
			{
				v.Set(kVector3ValueX, kVector3ValueY, kVector3ValueZ);
			}

			sw.Stop();
			return sw.ElapsedMilliseconds;
		}

		private long TestConstructor()
		{
			Stopwatch sw = Stopwatch.StartNew();

			for (int i = 0; i < iterations; i++)
			{
				// The loop times only the construction.
				Vector3 v = new Vector3(kVector3ValueX, kVector3ValueY, kVector3ValueZ);
			}

			sw.Stop();
			return sw.ElapsedMilliseconds;
		}
	}
}
