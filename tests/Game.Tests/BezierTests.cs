/*
 * Checks BezierCurve against the cubic Bézier formula: the ends and the middle of Sample, that
 * Split's two parts retrace the whole curve, that Rotate and RotateAroundP0 turn every control
 * point a quarter turn, and that SampleByX and GetT find the point at a given x.
 */
using Xunit;

namespace Game.Tests
{
	using Cubic;
	using UnityEngine;

	public class BezierTests
	{
		// x is monotonic in t for every real t, so x(t) = x has a single root.
		private static readonly BezierCurve kCurve = new BezierCurve(
			new Vector2(0f, 0f), new Vector2(2f, 3f), new Vector2(1f, -1f), new Vector2(3f, 2f));

		/// <summary>
		/// Passes when the two points lie less than 1e-4 apart, so small float rounding in the
		/// curve code does not fail a test.
		/// </summary>
		private static void Near(Vector2 expected, Vector2 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " got " + actual);
		}

		/// <summary>
		/// Maps the offset (dx, dy) to (-dy, dx), which is a 90 degree counterclockwise turn; for
		/// example p0 = (0, 0) about (1, 1) gives the offset (-1, -1), which becomes (1, -1), so
		/// the result is (2, 0).
		/// </summary>
		private static Vector2 Turn90(Vector2 p, Vector2 pivot)
		{
			Vector2 d = p - pivot;
			return pivot + new Vector2(-d.y, d.x);
		}

		[Fact]
		public void SampleRunsFromFirstToLastPoint()
		{
			Near(kCurve.p0, kCurve.Sample(0f));
			Near(kCurve.p3, kCurve.Sample(1f));
			// Bernstein weights 1/8, 3/8, 3/8, 1/8 at the middle.
			Near((kCurve.p0 + 3f * kCurve.p1 + 3f * kCurve.p2 + kCurve.p3) / 8f, kCurve.Sample(0.5f));
		}

		[Fact]
		public void SplitPartsFollowTheOriginalCurve()
		{
			const float t = 0.3f;
			BezierCurve head;
			BezierCurve tail;
			kCurve.Split(t, out head, out tail);
			BezierCurve headOnly = kCurve.Split(t);
			// Steps of 0.25 are exact in float, so s reaches 1 and the loop takes five samples,
			// both ends included.
			for (float s = 0f; s <= 1f; s += 0.25f)
			{
				Near(kCurve.Sample(s * t), head.Sample(s));
				Near(kCurve.Sample(t + s * (1f - t)), tail.Sample(s));
				Near(head.Sample(s), headOnly.Sample(s));
			}
		}

		[Fact]
		public void RotateTurnsEveryPointAroundThePivot()
		{
			var pivot = new Vector2(1f, 1f);
			BezierCurve rotated = kCurve.Rotate(90f, pivot);
			BezierCurve aroundP0 = kCurve.RotateAroundP0(90f);
			for (int i = 0; i < 4; i++)
			{
				Near(Turn90(kCurve[i], pivot), rotated[i]);
				Near(Turn90(kCurve[i], kCurve.p0), aroundP0[i]);
			}
		}

		[Fact]
		public void SampleByXTakesTProportionalToXAndClampsOutside()
		{
			// The control x values 0, 1, 2, 3 are evenly spaced, which makes x(t) = 3t; so x = 1.5
			// means t = 0.5, and x = 10 lies past p3, where the clamp gives p3.y.
			var curve = new BezierCurve(new Vector2(0f, 0f), new Vector2(1f, 4f), new Vector2(2f, -2f), new Vector2(3f, 1f));
			Assert.Equal(curve.Sample(0.5f).y, curve.SampleByX(1.5f), 4);
			Assert.Equal(curve.p3.y, curve.SampleByX(10f), 4);
		}

		[Fact]
		public void GetTFindsTheParameterOfAnX()
		{
			// Passes if the t that is found agrees with 0.7 to three decimal places.
			Assert.Equal(0.7f, kCurve.GetT(kCurve.Sample(0.7f).x), 3);
		}
	}
}
