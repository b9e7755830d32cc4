using System;

/// <summary>
/// Grain settings of an effect group.
/// </summary>
[Serializable]
public struct GrainEffectConfig
{
	public bool enabled;
}
