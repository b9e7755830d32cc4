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

	/// <summary>
	/// How many whole numbers the range holds; e.g. -35..-20 holds 16.
	/// </summary>
	public int count
	{
		get { return this.max - this.min + 1; }
	}
}
