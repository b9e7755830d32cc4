// Boss races: the win of each boss scene as the start builds it, through its *_WinController on BossWinController.
using System;
using System.Collections.Generic;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class BossSceneTests : SaveFolderTest
	{
		// Each boss scene's win controller, set up as its manager's start does (with the scene's boss), wins at the last
		// distance marker: the boss leaves, the slot is marked for a new biome, the biome's boss quest completes, and after
		// the win's delay the achievement is earned and the switcher loads the next scene.
		[Theory]
		[InlineData(SceneName.KCB, BiomeName.KeleCity, QuestName.KC_Giant, "_boss")]
		[InlineData(SceneName.RMB, BiomeName.RockyMountains, QuestName.RM_Eye, "_boss")]
		[InlineData(SceneName.STB, BiomeName.Steppe, QuestName.ST_Tornado, "_boss")]
		[InlineData(SceneName.WFB, BiomeName.WinterForest, QuestName.WF_Crow, "_crowBoss")]
		public void PassingTheLastMarkerOfABossSceneSavesCompletesTheQuestAndMovesOn(SceneName scene, BiomeName biome, QuestName questName, string bossField)
		{
			BossSceneTests.RegisterBossQuest(biome, questName);
			try
			{
				BossScenes.BootIntoSlot();
				BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(scene);
				QuestManager.I.SelectBossQuest();
				Quest quest = QuestManager.I.mainQuest;
				Assert.Equal(questName, quest.questName);
				BossWinController win = (BossWinController)Fields.Get(manager, "_winController");
				HashSet<string> earned = BossSceneTests.ReadyToWin(manager, SceneName.NFL);
				win.GetType().GetMethod("Init").Invoke(win, new[] { Fields.Get(manager, bossField) });

				BossScenes.PassMarker(4, 5);
				Assert.True(SaveManager.I.activeSlot.isNewBiome);
				Assert.Equal(QuestState.Completed, quest.state);
				Assert.True(manager.vehicle.isInvulnerable);
				Assert.True(EngineLoop.RunUntil(() => earned.Contains("Boss"), BossScenes.kDeltaTime, 400));
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "NFL", BossScenes.kDeltaTime, 300));
			}
			finally
			{
				BossSceneTests.Clean();
			}
		}

		// The Resources folder's quest presets: the biome's boss quest.
		private static void RegisterBossQuest(BiomeName biomeName, QuestName questName)
		{
			QuestPreset boss = ScriptableObject.CreateInstance<QuestPreset>();
			RaceStage.Fill(boss, null, 0);
			Fields.Set(boss, "_questName", (QuestNameStableEnum)questName);
			Fields.Set(boss, "_type", QuestType.Boss);
			Fields.Set(boss, "_state", QuestState.Unlocked);
			Fields.Set(boss, "_biomeName", (BiomeNameStableEnum)biomeName);
			QuestPresetContainer.BiomeQuestPreset biome = new QuestPresetContainer.BiomeQuestPreset();
			Fields.Set(biome, "_biomeName", (BiomeNameStableEnum)biomeName);
			QuestPresetContainer.QuestPresetList list = new QuestPresetContainer.QuestPresetList();
			Fields.Set(list, "_list", new[] { boss });
			Fields.Set(biome, "_quests", list);
			QuestPresetContainer container = ScriptableObject.CreateInstance<QuestPresetContainer>();
			Fields.Set(Fields.Get(container, "_questList"), "_list", new[] { biome });
			RaceStage.Enable(container);
			Resources.Register("ScriptableObjects/QuestPresetContainer", container);
		}

		/// <summary>
		/// What the race's start would hand on before the win (it stops at the vehicle loader here): the vehicle, the
		/// scene's backpack and the UI set up with them; the scene's switcher leads to next, its achievement is "Boss".
		/// Returns the achievements earned.
		/// </summary>
		private static HashSet<string> ReadyToWin(BaseRaceManager manager, SceneName next)
		{
			BaseVehicleController vehicle = BossScenes.HandVehicle(manager);
			Fields.Set(manager.switcher, "_nextBiomeScene", (SceneNameStableEnum)next);
			RaceStage.Enable(manager.switcher.config);
			Fields.Set(Fields.Get(Fields.Get(manager, "_winController"), "_completeAchievement"), "_key", "Boss");
			GameObject bag = new GameObject("RaceInventory");
			bag.SetActive(false);
			RaceStage.Child<InventoryModificatorSlotsController>(bag.transform, "Slots");
			RaceInventory inventory = bag.AddComponent<RaceInventory>();
			RaceStage.Fill(inventory, bag.transform, 0);
			Fields.Set(inventory.bagBacklight, "_raycastGraphic", inventory.bagBacklight.gameObject.AddComponent<UnityEngine.UI.Image>());
			bag.SetActive(true);
			manager.uiController.Init(vehicle);
			return (HashSet<string>)Fields.Get(AchievementProviderManager.I, "_triggeredKeys");
		}

		// An earlier test of the suite leaves its SaveManager alive through the engine's reset, and later tests reuse its
		// slot 1: the slot a win marked is emptied for them, and the quest presets go.
		private static void Clean()
		{
			SaveManager.I.ClearSlot(1);
			Resources.Register("ScriptableObjects/QuestPresetContainer", null);
		}
	}
}
