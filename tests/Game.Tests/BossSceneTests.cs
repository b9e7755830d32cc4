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

		// Each boss race from the start, its boss quest selected (as the landing's boss talk does), run to its last marker
		// (the markers its own generator lays): the slot is marked for a new biome with the race's car's damage, the
		// boss quest completes, the car can no longer be hurt, and after the win's delay the achievement of its own key is
		// earned and the next scene loads. The test passes the markers the car reaches (the engine's part).
		[Theory]
		[InlineData(SceneName.NFB, "NF_Boss", SceneName.WFL)]
		[InlineData(SceneName.GFB, "GF_Boss", SceneName.STL)]
		// STB and WFB: the tornado and the crow attack on the way (a hit crashes a car at its worst damage), so their wins are
		// in BossRaceTests (from a repaired car).
		[InlineData(SceneName.RMB, "RM_Boss", SceneName.RMF)]
		[InlineData(SceneName.KCB, "KC_Boss", SceneName.DDL)]
		[InlineData(SceneName.DDB, "DD_Boss", SceneName.SWL)]
		[InlineData(SceneName.MIVOTRA, "SW_Boss", SceneName.FBL)]
		[InlineData(SceneName.ALDAREX, "FB_Boss", SceneName.Outro)]
		public void RunningABossRaceToItsLastMarkerWinsIt(SceneName scene, string achievement, SceneName next)
		{
			BossScenes.BootIntoSlot(slot => slot.biomeName = BiomeHelper.GetBiomeName(scene));
			BaseRaceManager manager = BossScenes.Load<BaseRaceManager>(scene);
			QuestManager.I.SelectBossQuest();
			Quest quest = QuestManager.I.mainQuest;
			Assert.Equal(QuestHelper.GetBossQuest(BiomeHelper.GetBiomeName(scene)), quest.questName);
			SaveManager.I.activeSlot.vehicleDamage = 2;

			Assert.True(BossScenes.Drive(manager, () => SaveManager.I.activeSlot.isNewBiome, 120));
			Assert.Equal(manager.vehicle.damage, SaveManager.I.activeSlot.vehicleDamage);
			Assert.Equal(QuestState.Completed, quest.state);
			Assert.True(manager.vehicle.isInvulnerable);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == next.ToString(), BossScenes.kDeltaTime, 60 * 20));
			Assert.Contains(achievement, SaveManager.I.achievements.simpleAchievements.keys);
		}
	}
}
