using UnityEngine;

/// <summary>
/// Helpers of the range structs: random pick, interpolation, clamping and containment.
/// </summary>
public static class RangeExt
{
	public static float Random(this FloatRange range)
	{
		return UnityEngine.Random.Range(range.min, range.max);
	}

	/// <summary>
	/// Both bounds can come out. With usePowerCurve the uniform draw is squared first, so values
	/// near min come more often than values near max.
	/// </summary>
	public static int Random(this IntRange range, bool usePowerCurve = false)
	{
		float t = UnityEngine.Random.value;
		if (usePowerCurve)
		{
			t *= t;
		}
		int result = range.min + (int)(t * (range.max - range.min + 1));
		return result > range.max ? range.max : result;
	}

	public static Vector2 Random(this Vector2Range range)
	{
		return new Vector2(
			UnityEngine.Random.Range(range.min.x, range.max.x),
			UnityEngine.Random.Range(range.min.y, range.max.y));
	}

	public static Vector3 Random(this Vector3Range range)
	{
		return new Vector3(
			UnityEngine.Random.Range(range.min.x, range.max.x),
			UnityEngine.Random.Range(range.min.y, range.max.y),
			UnityEngine.Random.Range(range.min.z, range.max.z));
	}

	/// <summary>
	/// Unclamped: t outside 0..1 goes past the bounds.
	/// </summary>
	public static float Lerp(this FloatRange range, float t)
	{
		return range.min + (range.max - range.min) * t;
	}

	public static float LerpClamp(this FloatRange range, float t)
	{
		return range.Lerp(t < 0f ? 0f : (t > 1f ? 1f : t));
	}

	/// <summary>
	/// Where value lies between min (0) and max (1), clamped to 0..1; 0 for an empty range.
	/// </summary>
	public static float InverseLerp(this FloatRange range, float value)
	{
		if (range.max == range.min)
		{
			return 0f;
		}
		float t = (value - range.min) / (range.max - range.min);
		return t < 0f ? 0f : (t > 1f ? 1f : t);
	}

	public static float Clamp(this FloatRange range, float value)
	{
		return value < range.min ? range.min : (value > range.max ? range.max : value);
	}

	public static int Clamp(this IntRange range, int value)
	{
		return value < range.min ? range.min : (value > range.max ? range.max : value);
	}

	/// <summary>
	/// Wraps value into the range, both bounds inclusive; e.g. 3 in -35..-20 gives -29.
	/// </summary>
	public static int Repeat(this IntRange range, int value)
	{
		int count = range.count;
		int offset = (value - range.min) % count;
		if (offset < 0)
		{
			offset += count;
		}
		return range.min + offset;
	}

	public static bool Contains(this FloatRange range, float value)
	{
		return value >= range.min && value <= range.max;
	}
}
