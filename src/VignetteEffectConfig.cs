using System;

/// <summary>
/// Vignette settings of an effect group.
/// </summary>
[Serializable]
public struct VignetteEffectConfig
{
	public bool enabled;
}
