// Stand-in for the post-processing stack's built-in effects: only the settings the game sets; nothing is rendered.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
	[Serializable]
	public sealed class Bloom : PostProcessEffectSettings
	{
		public BoolParameter fastMode = new BoolParameter { value = false };
	}

	[Serializable]
	public sealed class ChromaticAberration : PostProcessEffectSettings
	{
		public BoolParameter fastMode = new BoolParameter { value = false };
	}

	[Serializable]
	public sealed class ColorGrading : PostProcessEffectSettings
	{
		public GradingModeParameter gradingMode = new GradingModeParameter { value = GradingMode.HighDefinitionRange };
	}

	[Serializable]
	public sealed class Vignette : PostProcessEffectSettings
	{
	}

	[Serializable]
	public sealed class Grain : PostProcessEffectSettings
	{
	}
}
