// Boss races: each boss scene as the start builds it, with the race's whole start: its intro once a session, the RMB
// intro's photo, and its win through its *_WinController on BossWinController (the Dead Desert's through its clash).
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
		// Each boss scene, loaded with the whole race start, reads its biome's intro flag and clears it as the intro plays
		// (the intro shows once a session), and keeps the obstacles off and the race UI hidden while it does.
		[Theory]
		[InlineData(SceneName.NFB, "nf", "boss")]
		[InlineData(SceneName.GFB, "gf", "boss")]
		[InlineData(SceneName.KCB, "kc", "boss")]
		[InlineData(SceneName.RMB, "rm", "boss")]
		[InlineData(SceneName.STB, "st", "boss")]
		[InlineData(SceneName.WFB, "wf", "boss")]
		[InlineData(SceneName.DDB, "dd", "boss")]
		[InlineData(SceneName.ALDAREX, "fb", "fight")]
		public void ABossSceneClearsItsIntroFlagAndPlaysTheIntroWithGameplayOff(SceneName scene, string biome, string part)
		{
			BossScenes.BootIntoSlot();
			object flags = Fields.Get(Fields.Get(SaveManager.I.activeSlot.sessionBiomeData, biome), part);
			Assert.True((bool)Fields.Get(flags, "intro"));

			BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(scene);

			Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
			Assert.Equal(0f, ((CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup")).alpha);
			// Most clear it as the intro starts; the crow's clears it once the boss has shown up.
			Assert.True(EngineLoop.RunUntil(() => !(bool)Fields.Get(flags, "intro"), 0.1f, 200));
			Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
		}

		// The eye boss's intro plays its opening dialogue, then goads the player until the eye is first hit (by a salt shot):
		// that hit ends it, and the boss photo is unlocked in the travel book.
		[Fact]
		public void TheRockyMountainBossIntroUnlocksItsPhotoOnceTheEyeIsHit()
		{
			BossScenes.BootIntoSlot();
			RMB_Manager manager = BossScenes.Load<RMB_Manager>(SceneName.RMB);
			// The opening dialogue starts after 10 s; the goading lines come 8 to 12 s after it.
			for (int i = 0; i < 120; i++)
			{
				EngineLoop.Step(0.1f);
			}
			Assert.Equal(TravelBook.ContentState.Locked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.RM_Photo_Boss));

			manager.boss.Hit();
			EngineLoop.Step(0.1f);
			EngineLoop.Step(0.1f);

			Assert.Equal(TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.RM_Photo_Boss));
		}

		// Each boss scene's win controller, set up by its manager's start with the scene's boss, wins at the last distance
		// marker: the boss leaves, the slot is marked for a new biome with the boss race's (unhurt) vehicle's damage, the
		// biome's boss quest completes, and after the win's delay the achievement is earned and the switcher loads the next
		// scene.
		[Theory]
		[InlineData(SceneName.NFB, BiomeName.NightForest, QuestName.NF_Chuchunia, SceneName.WFL)]
		[InlineData(SceneName.GFB, BiomeName.GreenForest, QuestName.GF_Bear, SceneName.STL)]
		[InlineData(SceneName.KCB, BiomeName.KeleCity, QuestName.KC_Giant, SceneName.DDL)]
		[InlineData(SceneName.RMB, BiomeName.RockyMountains, QuestName.RM_Eye, SceneName.RMF)]
		[InlineData(SceneName.STB, BiomeName.Steppe, QuestName.ST_Tornado, SceneName.RML)]
		[InlineData(SceneName.WFB, BiomeName.WinterForest, QuestName.WF_Crow, SceneName.GFL)]
		[InlineData(SceneName.ALDAREX, BiomeName.Final, QuestName.FB_Crow, SceneName.Outro)]
		public void PassingTheLastMarkerOfABossSceneSavesCompletesTheQuestAndMovesOn(SceneName scene, BiomeName biome, QuestName questName, SceneName next)
		{
			BossSceneTests.RegisterBossQuest(biome, questName);
			try
			{
				BossScenes.BootIntoSlot();
				BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(scene);
				QuestManager.I.SelectBossQuest();
				Quest quest = QuestManager.I.mainQuest;
				Assert.Equal(questName, quest.questName);
				// The damage the slot held from the race before.
				SaveManager.I.activeSlot.vehicleDamage = 2;
				// The scene's switcher leads on to the next biome's landing (the final crow's to the outro); its win controller
				// names the achievement.
				RaceStage.Enable(manager.switcher.config);
				Fields.Set(Fields.Get(Fields.Get(manager, "_winController"), "_completeAchievement"), "_key", "Boss");
				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;

				BossScenes.PassMarker(3, 5);
				Assert.False(SaveManager.I.activeSlot.isNewBiome);
				BossScenes.PassMarker(4, 5);
				Assert.True(SaveManager.I.activeSlot.isNewBiome);
				Assert.Equal(0, SaveManager.I.activeSlot.vehicleDamage);
				Assert.Equal(QuestState.Completed, quest.state);
				Assert.True(manager.vehicle.isInvulnerable);
				Assert.DoesNotContain("Boss", earned);
				Assert.True(EngineLoop.RunUntil(() => earned.Contains("Boss"), BossScenes.kDeltaTime, 400));
				Assert.Equal(scene.ToString(), SceneManager.GetActiveScene().name);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == next.ToString(), BossScenes.kDeltaTime, 300));
			}
			finally
			{
				BossSceneTests.Clean();
			}
		}

		// The Dead Desert boss wins through its clash: the last marker turns the running clash into the final push onto the
		// mountain, which ends in the final flash, and only then is the slot saved, the quest completed and, after the win's
		// delay, the next scene loaded through the win's own switcher config.
		[Fact]
		public void PassingTheLastMarkerOfTheDeadDesertBossEndsItsClashInTheFinalFlashAndMovesOn()
		{
			BossSceneTests.RegisterBossQuest(BiomeName.DustyDesert, QuestName.DD_TitansClash);
			try
			{
				BossScenes.BootIntoSlot();
				BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(SceneName.DDB);
				QuestManager.I.SelectBossQuest();
				Quest quest = QuestManager.I.mainQuest;
				DDB.DDB_ClashController clash = (DDB.DDB_ClashController)Fields.Get(manager, "_clash");
				DDB.IAttack flash = (DDB.IAttack)Fields.Get(clash, "_flashController");
				RaceStage.Enable((ScriptableObject)Fields.Get(Fields.Get(manager, "_winController"), "_switcherConfig"));
				// The intro: the crow rises from beneath, then the beams clash.
				Assert.True(EngineLoop.RunUntil(() => clash.wait.keepWaiting, BossScenes.kDeltaTime, 60 * 20));

				BossScenes.PassMarker(4, 5);
				Assert.False(SaveManager.I.activeSlot.isNewBiome);
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I.activeSlot.isNewBiome, BossScenes.kDeltaTime, 60 * 6));
				Assert.True(flash.isRunning);
				Assert.Equal(QuestState.Completed, quest.state);
				Assert.True(manager.vehicle.isInvulnerable);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "SWL", BossScenes.kDeltaTime, 60 * 12));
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

		// An earlier test of the suite leaves its SaveManager alive through the engine's reset, and later tests reuse its
		// slot 1: the slot a win marked is emptied for them, and the quest presets go.
		private static void Clean()
		{
			SaveManager.I.ClearSlot(1);
			Resources.Register("ScriptableObjects/QuestPresetContainer", null);
		}
	}
}
