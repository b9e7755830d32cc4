using System;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and gives the biome the player is in, kept in the active save slot.
/// Loading a scene of another biome moves the slot there and raises onBiomeChanged; scenes
/// outside every biome leave it as it is.
/// </summary>
public sealed class BiomeManager : UnityAutoSingleton<BiomeManager, UnityAutoSingleton.ImmortalAspect>
{
	public static event Action<BiomeName> onBiomeChanged;

	public BiomeName biomeName
	{
		get { return SaveManager.I.activeSlot.biomeName; }
	}

	/// <summary>
	/// The race scene of the current biome: its boss race once the boss quest is selected, its usual race otherwise.
	/// </summary>
	public SceneName raceSceneName
	{
		get { return QuestManager.I.isBossQuestSelected ? GetBossSceneName(biomeName) : GetRaceSceneName(biomeName); }
	}

	protected override void InitInternal()
	{
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
	}

	private void OnSceneLoaded(SceneName sceneName)
	{
		var sceneBiome = BiomeHelper.GetBiomeName(sceneName);
		if (!BiomeHelper.IsValidBiomeName(sceneBiome) || sceneBiome == biomeName)
		{
			return;
		}

		SaveManager.I.activeSlot.biomeName = sceneBiome;
		onBiomeChanged.InvokeSafe(sceneBiome);
	}

	/// <summary>
	/// The usual race of a biome; the final biome races only in ALDAREX. NFR for NONE.
	/// </summary>
	private static SceneName GetRaceSceneName(BiomeName biomeName)
	{
		switch (biomeName)
		{
			case BiomeName.WinterForest:	return SceneName.WFR;
			case BiomeName.GreenForest:		return SceneName.GFR;
			case BiomeName.Steppe:			return SceneName.STR;
			case BiomeName.RockyMountains:	return SceneName.RMR;
			case BiomeName.KeleCity:		return SceneName.KCR;
			case BiomeName.DustyDesert:		return SceneName.DDR;
			case BiomeName.Swamp:			return SceneName.SWR;
			case BiomeName.Final:			return SceneName.ALDAREX;
			default:						return SceneName.NFR;
		}
	}

	/// <summary>
	/// The boss race of a biome (the swamp's is MIVOTRA). NFB for NONE.
	/// </summary>
	private static SceneName GetBossSceneName(BiomeName biomeName)
	{
		switch (biomeName)
		{
			case BiomeName.WinterForest:	return SceneName.WFB;
			case BiomeName.GreenForest:		return SceneName.GFB;
			case BiomeName.Steppe:			return SceneName.STB;
			case BiomeName.RockyMountains:	return SceneName.RMB;
			case BiomeName.KeleCity:		return SceneName.KCB;
			case BiomeName.DustyDesert:		return SceneName.DDB;
			case BiomeName.Swamp:			return SceneName.MIVOTRA;
			case BiomeName.Final:			return SceneName.ALDAREX;
			default:						return SceneName.NFB;
		}
	}

	private void Subscribe()
	{
		SceneLoadManager.onSceneLoaded += OnSceneLoaded;
	}

	private void Unsubscribe()
	{
		SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
	}
}
