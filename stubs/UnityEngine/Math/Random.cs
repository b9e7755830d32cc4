// Stand-in for the engine's Random: a seeded xorshift128 generator with the engine's ranges.
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State
		{
			internal int s0;
			internal int s1;
			internal int s2;
			internal int s3;
		}

		private static uint s_X;
		private static uint s_Y;
		private static uint s_Z;
		private static uint s_W;

		static Random()
		{
			InitState(Environment.TickCount);
		}

		public static void InitState(int seed)
		{
			s_X = (uint)seed;
			s_Y = s_X * 1812433253u + 1u;
			s_Z = s_Y * 1812433253u + 1u;
			s_W = s_Z * 1812433253u + 1u;
		}

		public static State state
		{
			get
			{
				State result;
				result.s0 = (int)s_X;
				result.s1 = (int)s_Y;
				result.s2 = (int)s_Z;
				result.s3 = (int)s_W;
				return result;
			}
			set
			{
				s_X = (uint)value.s0;
				s_Y = (uint)value.s1;
				s_Z = (uint)value.s2;
				s_W = (uint)value.s3;
			}
		}

		private static uint NextUInt()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; }
		}

		// A float in [minInclusive, maxInclusive]; an empty range gives its one value exactly.
		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		// An int in [minInclusive, maxExclusive); when max is below min the range runs downward from min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				uint span = (uint)(maxExclusive - minInclusive);
				return (int)((uint)minInclusive + NextUInt() % span);
			}
			if (minInclusive > maxExclusive)
			{
				uint span = (uint)(minInclusive - maxExclusive);
				return (int)((uint)minInclusive - NextUInt() % span);
			}
			return minInclusive;
		}
	}
}
