using System;

/// <summary>
/// Colour grading settings of an effect group.
/// </summary>
[Serializable]
public struct ColorGradingEffectConfig
{
	public bool enabled;
}
