using UnityEngine;

/// <summary>
/// Marks a float field whose value belongs to 0..1 (shown as such a slider in the inspector).
/// </summary>
public class NormalizedRangeAttribute : PropertyAttribute
{
}
