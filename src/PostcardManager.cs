using System;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and tells listeners (the travel book) when a biome's postcard is added.
/// </summary>
public sealed class PostcardManager : UnityAutoSingleton<PostcardManager, UnityAutoSingleton.ImmortalAspect>
{
	public static event Action<BiomeName> onPostcardAdded;
}
