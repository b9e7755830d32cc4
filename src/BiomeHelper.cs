using UnityEngine;

/// <summary>
/// Biome look-ups: the biome a scene belongs to, and the biomes before and after one in play
/// order (the order of BiomeName).
/// </summary>
public static class BiomeHelper
{
	private const BiomeName kFirstBiome = BiomeName.NightForest;
	private const BiomeName kLastBiome = BiomeName.Final;

	/// <summary>
	/// True for the biomes from NightForest to Final; false for NONE and any other value.
	/// </summary>
	public static bool IsValidBiomeName(BiomeName biomeName)
	{
		return biomeName >= kFirstBiome && biomeName <= kLastBiome;
	}

	public static bool IsValidBiomeNameWithLog(BiomeName biomeName)
	{
		var isValid = IsValidBiomeName(biomeName);
		if (!isValid)
		{
			Debug.LogError("Invalid biome name: " + biomeName);
		}

		return isValid;
	}

	/// <summary>
	/// The biome after the given one; NONE after Final or for an invalid biome.
	/// </summary>
	public static BiomeName GetNextBiomeName(BiomeName biomeName)
	{
		if (!IsValidBiomeName(biomeName) || kLastBiome == biomeName)
		{
			return BiomeName.NONE;
		}

		return biomeName + 1;
	}

	/// <summary>
	/// The biome before the given one; NONE before NightForest or for an invalid biome.
	/// </summary>
	public static BiomeName GetPreviousBiomeName(BiomeName biomeName)
	{
		if (!IsValidBiomeName(biomeName) || kFirstBiome == biomeName)
		{
			return BiomeName.NONE;
		}

		return biomeName - 1;
	}

	/// <summary>
	/// Anything that is not a biome (NONE included) becomes the first biome.
	/// </summary>
	public static void ConvertToDefaultBiome(ref BiomeName biomeName)
	{
		if (!IsValidBiomeName(biomeName))
		{
			biomeName = kFirstBiome;
		}
	}

	/// <summary>
	/// The biome a scene belongs to; NONE for the scenes outside every biome (master, intro,
	/// tutorial, outro, debug scenes).
	/// </summary>
	public static BiomeName GetBiomeName(SceneName sceneName)
	{
		switch (sceneName)
		{
			case SceneName.NFL:
			case SceneName.NFS:
			case SceneName.NFR:
			case SceneName.NFB:
				return BiomeName.NightForest;

			case SceneName.WFL:
			case SceneName.WFS:
			case SceneName.WFR:
			case SceneName.WFB:
			case SceneName.WFE:
				return BiomeName.WinterForest;

			case SceneName.GFL:
			case SceneName.GFS:
			case SceneName.GFR:
			case SceneName.GFB:
			case SceneName.GFE:
				return BiomeName.GreenForest;

			case SceneName.STL:
			case SceneName.STS:
			case SceneName.STR:
			case SceneName.STB:
			case SceneName.STE:
				return BiomeName.Steppe;

			case SceneName.RML:
			case SceneName.RMS:
			case SceneName.RMR:
			case SceneName.RMB:
			case SceneName.RMF:
			case SceneName.RME:
				return BiomeName.RockyMountains;

			case SceneName.KCL:
			case SceneName.KCS:
			case SceneName.KCR:
			case SceneName.KCB:
			case SceneName.KCE:
				return BiomeName.KeleCity;

			case SceneName.DDL:
			case SceneName.DDS:
			case SceneName.DDR:
			case SceneName.DDB:
			case SceneName.DDE:
				return BiomeName.DustyDesert;

			case SceneName.SWL:
			case SceneName.SWS:
			case SceneName.SWR:
			case SceneName.MIVOTRA:
			case SceneName.SWE:
				return BiomeName.Swamp;

			case SceneName.FBL:
			case SceneName.FBS:
			case SceneName.ALDAREX:
				return BiomeName.Final;

			default:
				return BiomeName.NONE;
		}
	}
}
