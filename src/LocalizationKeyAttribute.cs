using UnityEngine;

/// <summary>
/// Marks a string field that holds a localization key.
/// </summary>
public class LocalizationKeyAttribute : PropertyAttribute
{
}
