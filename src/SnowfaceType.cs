using UnityEngine;

/// <summary>
/// Nine snowface kinds, valued zero through eight in declaration order.
/// </summary>
public enum SnowfaceType
{
    SnowDark,
    SnowLight,
    Wood,
    Bug,
    Toxic,
    Vegetables,
    Oil,
    Red,
    Gum,
}
