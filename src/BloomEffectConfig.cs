using System;

/// <summary>
/// Bloom settings of an effect group; hdr also decides whether cameras render in HDR.
/// </summary>
[Serializable]
public struct BloomEffectConfig
{
	public bool enabled;
	public bool fast;
	public bool hdr;
}
