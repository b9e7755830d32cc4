/*
 * Times repeated full passes over an array with an indexed for loop, in milliseconds, using the
 * class's iterations count.
 */
using System.Diagnostics;

namespace Benchmarks
{
    public partial class ForVSForeachBenchmark
    {
        private long ForArray<T>(T[] array)
        {
            var sw = Stopwatch.StartNew();
            int length = array.Length;
            for (int it1 = 0; it1 < iterations; it1++)
            {
                for (int it2 = 0; it2 < length; it2++)
                {
                    // Each element is read into an unused local; that read is the work being
                    // timed.
                    T e = array[it2];
                }
            }

            sw.Stop();
            return sw.ElapsedMilliseconds;
        }
    }
}
