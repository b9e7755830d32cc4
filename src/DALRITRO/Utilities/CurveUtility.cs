using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Curve copies and points of parametric curves.
	/// </summary>
	public static class CurveUtility
	{
		/// <summary>
		/// A separate curve with the same keys and wrap modes, so editing one leaves the other as
		/// it is.
		/// </summary>
		public static AnimationCurve Clone(this AnimationCurve curve)
		{
			AnimationCurve clone = new AnimationCurve(curve.keys);
			clone.preWrapMode = curve.preWrapMode;
			clone.postWrapMode = curve.postWrapMode;
			return clone;
		}

		/// <summary>
		/// A point of the figure-eight lemniscate of Bernoulli, centred on the origin and reaching
		/// x = +-scaleX. t and phase are fractions of one loop: t + phase = 0 is the right end, and
		/// the curve passes the centre at 0.25 and 0.75.
		/// </summary>
		public static Vector3 LemniscateOfBernoulliPoint(float scaleX, float scaleY, float t, float phase)
		{
			float angle = (t + phase) * 2f * Mathf.PI;
			float sin = Mathf.Sin(angle);
			float cos = Mathf.Cos(angle);
			float denominator = 1f + sin * sin;
			float x = cos / denominator;
			float y = sin * cos / denominator;
			return new Vector3(x * scaleX, y * scaleY, 0f);
		}
	}
}
