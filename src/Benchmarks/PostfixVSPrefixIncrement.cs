/*
 * Times two empty loops of 100,000,000 passes, one stepping with ++i and one with i++, and logs
 * each in milliseconds. Each loop has its own Stopwatch, and both results are taken before any
 * logging.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Benchmarks
{
	public class PostfixVSPrefixIncrement : BaseBenchmark
	{
		private const int iterations = 100000000;

		protected override void Test()
		{
			long prefix = PrefixIncrement();
			long postfix = PostfixIncrement();

			Debug.Log( "Prefix increment = " + prefix + " ms" );
			Debug.Log( "Postfix increment = " + postfix + " ms" );
		}

		private long PrefixIncrement()
		{
			var stopwatch = Stopwatch.StartNew();

			for( int i = 0; i < iterations; ++i )
			{
			}

			stopwatch.Stop();

			return stopwatch.ElapsedMilliseconds;
		}

		private long PostfixIncrement()
		{
			var stopwatch = Stopwatch.StartNew();

			for( int i = 0; i < iterations; i++ )
			{
			}

			stopwatch.Stop();

			return stopwatch.ElapsedMilliseconds;
		}
	}
}
