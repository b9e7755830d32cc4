using System;

/// <summary>
/// Serializable pair of int bounds, both inclusive; the helpers are in RangeExt.
/// </summary>
[Serializable]
public struct IntRange
{
	public int min;
	public int max;

	public IntRange(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
}
