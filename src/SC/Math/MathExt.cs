using UnityEngine;

namespace SC.Math
{
	/// <summary>
	/// Remapping, clamping and smoothing helpers.
	/// </summary>
	public static class MathExt
	{
		/// <summary>
		/// Maps x from x0..x1 onto y0..y1 without clamping; x0 == x1 gives y0.
		/// </summary>
		public static float Lerp(this float x, float x0, float x1, float y0, float y1)
		{
			if (x1 == x0)
			{
				return y0;
			}
			return y0 + (y1 - y0) * (x - x0) / (x1 - x0);
		}

		/// <summary>
		/// Maps x from x0..x1 onto y0..y1, holding the result at y0 or y1 outside x0..x1.
		/// </summary>
		public static float LerpClamp(this float x, float x0, float x1, float y0, float y1)
		{
			if (x1 == x0)
			{
				return y0;
			}
			float t = (x - x0) / (x1 - x0);
			t = t < 0f ? 0f : (t > 1f ? 1f : t);
			return y0 + (y1 - y0) * t;
		}

		public static float Lerp(float x, FloatRange from, FloatRange to)
		{
			return Lerp(x, from.min, from.max, to.min, to.max);
		}

		public static float LerpClamp(this float x, FloatRange from, FloatRange to)
		{
			return LerpClamp(x, from.min, from.max, to.min, to.max);
		}

		/// <summary>
		/// Linear step from a (t = 0) to b (t = 1); t outside 0..1 goes past the ends.
		/// </summary>
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		/// <summary>
		/// Linear step from a (t = 0) to b (t = 1), t held within 0..1.
		/// </summary>
		public static float LerpClamp(float a, float b, float t)
		{
			t = t < 0f ? 0f : (t > 1f ? 1f : t);
			return a + (b - a) * t;
		}

		public static Vector2 LerpClamp(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(LerpClamp(a.x, b.x, t), LerpClamp(a.y, b.y, t));
		}

		/// <summary>
		/// Per-axis linear step from a (t = 0) to b (t = 1), each axis with its own t, not clamped.
		/// </summary>
		public static Vector2 Lerp(this Vector2 a, Vector2 b, Vector2 t)
		{
			return new Vector2(Lerp(a.x, b.x, t.x), Lerp(a.y, b.y, t.y));
		}

		/// <summary>
		/// Each axis rounded to the nearest whole number (halves to even, as Mathf.Round).
		/// </summary>
		public static Vector2 Round(Vector2 v)
		{
			return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
		}

		/// <summary>
		/// The same angle in degrees within -180..180 (180 itself gives -180).
		/// </summary>
		public static float WrapPosNeg180(this float angle)
		{
			return Mathf.Repeat(angle + 180f, 360f) - 180f;
		}

		public static bool Approximately(float a, float b)
		{
			return Mathf.Approximately(a, b);
		}

		public static bool Approximately(float a, float b, float epsilon)
		{
			return Mathf.Abs(a - b) <= epsilon;
		}

		/// <summary>
		/// Where value lies from a (0) to b (1), unclamped; a == b gives 0.
		/// </summary>
		public static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
			{
				return 0f;
			}
			return (value - a) / (b - a);
		}

		public static Vector2 Clamp(Vector2 point, Rect rect)
		{
			return new Vector2(
				Mathf.Clamp(point.x, rect.xMin, rect.xMax),
				Mathf.Clamp(point.y, rect.yMin, rect.yMax));
		}

		/// <summary>
		/// The value itself when even, else the next even number: 1679 gives 1680.
		/// </summary>
		public static int ConvertToNextEven(int value)
		{
			return (value & 1) == 0 ? value : value + 1;
		}

		/// <summary>
		/// Critically damped spring toward target that reaches it in about smoothTime; velocity
		/// carries between calls and the speed is capped at maxSpeed.
		/// </summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Mathf.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTarget = target;
			float maxChange = maxSpeed * smoothTime;
			change = Mathf.Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			// Never overshoot the target.
			if (originalTarget - current > 0f == output > originalTarget)
			{
				output = originalTarget;
				currentVelocity = (output - originalTarget) / deltaTime;
			}
			return output;
		}

		/// <summary>
		/// The same spring over this frame's Time.deltaTime, the speed uncapped unless maxSpeed is
		/// given.
		/// </summary>
		public static float SmoothDamp(this float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed = float.PositiveInfinity)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		/// <summary>
		/// Where value lies from a to b, held within 0..1, passed through the curve.
		/// </summary>
		public static float InverseLerp(float a, float b, float value, AnimationCurve curve)
		{
			return curve.Evaluate(Mathf.Clamp01(InverseLerp(a, b, value)));
		}
	}
}
