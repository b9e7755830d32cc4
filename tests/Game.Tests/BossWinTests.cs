// Boss races: the win every boss scene shares (BossWinController), driven through the Night Forest boss's win.
using System.Collections.Generic;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class BossWinTests : SaveFolderTest
	{
		// NFB's win controller, set up as its manager's start does, wins at the last distance marker: the slot is marked for
		// a new biome with the vehicle's damage, the biome's boss quest completes, and after the win's delay the achievement
		// is earned and the switcher loads the next biome's scene.
		[Fact]
		public void PassingTheLastMarkerOfTheNightForestBossSavesCompletesTheQuestAndMovesOn()
		{
			// The Resources folder's quest presets: the Night Forest boss quest.
			QuestPreset boss = ScriptableObject.CreateInstance<QuestPreset>();
			RaceStage.Fill(boss, null, 0);
			Fields.Set(boss, "_questName", (QuestNameStableEnum)QuestName.NF_Chuchunia);
			Fields.Set(boss, "_type", QuestType.Boss);
			Fields.Set(boss, "_state", QuestState.Unlocked);
			Fields.Set(boss, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			QuestPresetContainer.BiomeQuestPreset biome = new QuestPresetContainer.BiomeQuestPreset();
			Fields.Set(biome, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			QuestPresetContainer.QuestPresetList list = new QuestPresetContainer.QuestPresetList();
			Fields.Set(list, "_list", new[] { boss });
			Fields.Set(biome, "_quests", list);
			QuestPresetContainer container = ScriptableObject.CreateInstance<QuestPresetContainer>();
			Fields.Set(Fields.Get(container, "_questList"), "_list", new[] { biome });
			RaceStage.Enable(container);
			Resources.Register("ScriptableObjects/QuestPresetContainer", container);

			try
			{
				BossScenes.BootIntoSlot();
				NFB_Manager manager = BossScenes.Load<NFB_Manager>(SceneName.NFB);
				QuestManager.I.SelectBossQuest();
				Quest quest = QuestManager.I.mainQuest;
				Assert.Equal(QuestName.NF_Chuchunia, quest.questName);
				BaseVehicleController vehicle = manager.vehicle;
				// The damage the slot held from the race before; the boss race's vehicle is unhurt.
				SaveManager.I.activeSlot.vehicleDamage = 2;
				// The scene's switcher leads on to the Winter Forest landing; its win controller names the achievement.
				RaceStage.Enable(manager.switcher.config);
				NFB_WinController win = (NFB_WinController)Fields.Get(manager, "_winController");
				Fields.Set(Fields.Get(win, "_completeAchievement"), "_key", "NF_Boss");
				HashSet<string> earned = (HashSet<string>)Fields.Get(AchievementProviderManager.I, "_triggeredKeys");

				BossScenes.PassMarker(3, 5);
				Assert.False(SaveManager.I.activeSlot.isNewBiome);
				Assert.Equal(QuestState.Active, quest.state);

				BossScenes.PassMarker(4, 5);
				Assert.True(SaveManager.I.activeSlot.isNewBiome);
				Assert.Equal(vehicle.damage, SaveManager.I.activeSlot.vehicleDamage);
				Assert.Equal(0, vehicle.damage);
				Assert.Equal(QuestState.Completed, quest.state);
				Assert.True(vehicle.isInvulnerable);
				Assert.DoesNotContain("NF_Boss", earned);

				Assert.True(EngineLoop.RunUntil(() => earned.Contains("NF_Boss"), BossScenes.kDeltaTime, 400));
				Assert.Equal("NFB", SceneManager.GetActiveScene().name);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "WFL", BossScenes.kDeltaTime, 300));
			}
			finally
			{
				// An earlier test of the suite leaves its SaveManager alive through the engine's reset, and later tests reuse
				// its slot 1: the slot this win marked is emptied for them, and the quest presets go.
				SaveManager.I.ClearSlot(1);
				Resources.Register("ScriptableObjects/QuestPresetContainer", null);
			}
		}
	}
}
