using System;
using EffectManagerInternal;

/// <summary>
/// Serializable wrapper so a distortion mode can be set in assets by name; it converts implicitly
/// to the plain enum.
/// </summary>
[Serializable]
public class DistortionModeStableEnum : StableEnum<DistortionMode>
{
}
