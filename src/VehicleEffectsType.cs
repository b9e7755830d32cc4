using UnityEngine;

/// <summary>
/// Three vehicle effect kinds, Brake, Jump and Ride, valued zero to two.
/// </summary>
public enum VehicleEffectsType
{
    Brake,
    Jump,
    Ride,
}
