using System;

/// <summary>
/// Chromatic aberration settings of an effect group.
/// </summary>
[Serializable]
public struct ChromaticAberrationEffectConfig
{
	public bool enabled;
	public bool fast;
}
