using UnityEngine;

/// <summary>
/// Marks a range field with the limits its inspector slider may span.
/// </summary>
public class MinMaxRangeAttribute : PropertyAttribute
{
	public readonly float min;
	public readonly float max;

	public MinMaxRangeAttribute(float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}
