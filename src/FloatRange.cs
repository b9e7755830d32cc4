using System;

/// <summary>
/// Serializable pair of float bounds; the helpers (Random, Lerp, Clamp...) are in RangeExt.
/// </summary>
[Serializable]
public struct FloatRange
{
	public float min;
	public float max;

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	public float distance
	{
		get { return this.max - this.min; }
	}
}
