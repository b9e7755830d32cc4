/*
 * Chains draws from RandomUtility.RandomExcept, passing the previous result as the value to
 * exclude, and appends each draw to a comma-separated string. On each pass, with probability
 * outOfRangeP, the excluded value is first replaced with range.max.
 */
using System.Text;
using DALRITRO.Utilities;
using UnityEngine;

namespace Benchmarks
{
    public class RandomExcept : BaseBenchmark
    {
        [MinMaxRange(0f, 10f)]
        public IntRange range = new IntRange(0, 10);
        public int startExcept;
        public int iterations = 100;
        public float outOfRangeP = .5f;

        private int except;

        protected override void Test()
        {
            var stringBuilder = new StringBuilder();

            except = startExcept;

            for (int i = 0; i < iterations; i++)
            {
                if (RandomUtility.GetLucky(outOfRangeP))
                {
                    except = range.max;
                }
                except = RandomUtility.RandomExcept(range.min, range.max, except);
                stringBuilder.AppendFormat( "{0}, ", except );
            }

            // Cuts off the trailing ", ". The guard skips this when iterations is 0, since a
            // negative Length would throw.
            if (stringBuilder.Length >= 2)
            {
                stringBuilder.Length -= 2;
            }
        }
    }
}
