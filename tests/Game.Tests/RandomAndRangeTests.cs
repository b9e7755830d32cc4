/*
 * Checks the float and int ranges' draws, interpolation and clamping, and the weighted-pick
 * helpers, holding repeated random draws to bounds or to a band around the expected share.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;

	public class RandomAndRangeTests
	{
		/// <summary>
		/// A class, so the list holds the items themselves, and a weight the picker changed would
		/// show in items.
		/// </summary>
		private class Weighted : IProbable
		{
			public float probability { get; set; }
		}

		/// <summary>
		/// A struct, so the accumulated list holds copies with running sums while the source keeps
		/// its weights.
		/// </summary>
		private struct WeightedValue : IModifiableProbable
		{
			public float probability { get; set; }
		}

		[Fact]
		public void FloatRandomStaysInsideTheRange()
		{
			var range = new FloatRange(-2f, 3f);
			for (int i = 0; i < 2000; i++)
			{
				Assert.InRange(range.Random(), -2f, 3f);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void IntRandomReachesBothEndsAndNothingElse(bool usePowerCurve)
		{
			// Both ends count: 4000 draws must show all four of -1, 0, 1 and 2.
			var range = new IntRange(-1, 2);
			var seen = new HashSet<int>();
			for (int i = 0; i < 4000; i++)
			{
				int value = range.Random(usePowerCurve);
				Assert.InRange(value, -1, 2);
				seen.Add(value);
			}
			Assert.Equal(4, seen.Count);
		}

		[Theory]
		[InlineData(15f, 0.5f)]
		[InlineData(5f, 0f)]
		[InlineData(30f, 1f)]
		public void InverseLerpIsClampedToZeroOne(float value, float expected)
		{
			// (value - 10) / 10: 15 gives 0.5, while 5 (-0.5) and 30 (2) are clamped to 0 and 1.
			Assert.Equal(expected, new FloatRange(10f, 20f).InverseLerp(value), 5);
		}

		[Fact]
		public void LerpIsOpenWhileLerpClampAndClampHoldTheBounds()
		{
			var range = new FloatRange(10f, 20f);
			Assert.Equal((25f, 20f, 10f), (range.Lerp(1.5f), range.LerpClamp(1.5f), range.LerpClamp(-1f)));
			Assert.Equal(0f, new FloatRange(4f, 4f).InverseLerp(4f));
			Assert.Equal((10f, 20f, 12f), (range.Clamp(-3f), range.Clamp(99f), range.Clamp(12f)));
			Assert.Equal((1, 5), (new IntRange(1, 5).Clamp(0), new IntRange(1, 5).Clamp(6)));
		}

		[Fact]
		public void AccumulatingValueItemsSumsTheCopyAndLeavesTheSource()
		{
			var items = new List<WeightedValue> { new WeightedValue { probability = 1f }, new WeightedValue { probability = 2f }, new WeightedValue { probability = 3f } };
			List<WeightedValue> accumulated = RandomUtility.AccumulateProbabilities(items);
			// Running sums 1, 1+2 = 3 and 1+2+3 = 6, while the source's second item still holds 2.
			Assert.Equal((1f, 3f, 6f, 2f), (accumulated[0].probability, accumulated[1].probability, accumulated[2].probability, items[1].probability));
		}

		[Fact]
		public void PicksFollowTheWeightsAndSkipZeroWeights()
		{
			var items = new List<Weighted>
			{
				new Weighted { probability = 0f }, new Weighted { probability = 1f }, new Weighted { probability = 3f },
			};
			var counts = new int[3];
			for (int i = 0; i < 8000; i++)
			{
				counts[items.IndexOf(RandomUtility.GetItemByProbabilities(items))]++;
			}
			Assert.Equal(0, counts[0]);
			// With weights 0, 1 and 3, the last is picked 3 times in 4 (0.75), within a band for
			// 8000 draws.
			Assert.InRange(counts[2] / 8000f, 0.72f, 0.78f);
			Assert.Equal(3f, items[2].probability);

			// All weights zero: nothing is picked.
			items[1].probability = items[2].probability = 0f;
			Assert.Null(RandomUtility.GetItemByProbabilities(items));
		}
	}
}
