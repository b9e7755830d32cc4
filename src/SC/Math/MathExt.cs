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
		public static float Lerp(float x, float x0, float x1, float y0, float y1)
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
		public static float LerpClamp(float x, float x0, float x1, float y0, float y1)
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

		public static float LerpClamp(float x, FloatRange from, FloatRange to)
		{
			return LerpClamp(x, from.min, from.max, to.min, to.max);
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
	}
}
