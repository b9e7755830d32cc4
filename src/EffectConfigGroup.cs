using System;
using DistortionMode = EffectManagerInternal.DistortionMode;

/// <summary>
/// One full set of visual effect settings: a preset per effects level, or the player's custom set.
/// </summary>
[Serializable]
public class EffectConfigGroup
{
	/// <summary>
	/// Everything on, as the custom set starts before the player changes it.
	/// </summary>
	public static EffectConfigGroup Default => new EffectConfigGroup
	{
		bloom = new BloomEffectConfig { enabled = true, fast = false, hdr = true },
		chromaticAberration = new ChromaticAberrationEffectConfig { enabled = true, fast = false },
		colorGrading = new ColorGradingEffectConfig { enabled = true },
		grain = new GrainEffectConfig { enabled = true },
		vignette = new VignetteEffectConfig { enabled = true },
		distortion = DistortionMode.High,
		lensFlares = true,
		raysQuality = 1f,
		isPostProcessingStackEngaged = true,
	};

	public BloomEffectConfig bloom;
	public ChromaticAberrationEffectConfig chromaticAberration;
	public ColorGradingEffectConfig colorGrading;
	public GrainEffectConfig grain;
	public VignetteEffectConfig vignette;

	public DistortionMode distortion;
	public bool lensFlares;
	public float raysQuality;
	public bool isPostProcessingStackEngaged;
}
