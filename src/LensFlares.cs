using System;

/// <summary>
/// Lens flare data types; a LensFlaresPreset keeps a list of flare presets.
/// </summary>
public static class LensFlares
{
	[Serializable]
	public class FlarePreset
	{
	}

	[Serializable]
	public class FlarePresetList : CustomPropertyArray<FlarePreset>
	{
	}
}
