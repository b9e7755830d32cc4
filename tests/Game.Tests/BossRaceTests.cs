// Boss races from the start: a slot at its biome's step before the boss, the landing's boss talk, the race to the boss,
// its intro, its attack, a loss after three hits and a win at the last marker.
using System;
using System.Collections.Generic;
using DALRITRO.Landings;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class BossRaceTests : SaveFolderTest
	{
		// The slot at the biome's step before the boss: the landing's boss talk (LeftClue) selects the boss quest, and the
		// repair box pressed by typed lines leads to the boss race. Its intro plays and ends (the race UI shows), the boss's
		// attacks hit the car's body by the stand-in's contacts, three hits crash the car (nothing pressed) and the race fails
		// back to the landing; the next race, played well, wins at the last marker: the tool held (bought in a shop) comes
		// into the slots and is used (Use) every few seconds (the boosts outrun ALDAREX's beam to the last marker, and NFB's lunges), and the
		// slot is saved, the quest completed, the achievement earned, the next biome loaded. The
		// markers meet the car's body by the stand-in's contacts.
		[Theory]
		[InlineData(BiomeName.WinterForest, SceneName.WFL, SceneName.WFB, SceneName.GFL, "WF_Boss", ModificatorName.None)]
		[InlineData(BiomeName.Final, SceneName.FBL, SceneName.ALDAREX, SceneName.Outro, "FB_Boss", ModificatorName.Booster)]
		// KCB's intro run (its later runs below).
		[InlineData(BiomeName.KeleCity, SceneName.KCL, SceneName.KCB, SceneName.DDL, null, ModificatorName.None)]
		[InlineData(BiomeName.NightForest, SceneName.NFL, SceneName.NFB, SceneName.WFL, "NF_Boss", ModificatorName.Booster)]
		// STB's stormshield in use turns the tornado's suction into a miss.
		[InlineData(BiomeName.Steppe, SceneName.STL, SceneName.STB, SceneName.RML, "ST_Boss", ModificatorName.Stormshield)]
		// MIVOTRA's bumper in use breaks the next box.
		[InlineData(BiomeName.Swamp, SceneName.SWL, SceneName.MIVOTRA, SceneName.FBL, "SW_Boss", ModificatorName.Bumper)]
		// GFB's jumper jumps the totems, which the bear behind runs into.
		[InlineData(BiomeName.GreenForest, SceneName.GFL, SceneName.GFB, SceneName.STL, "GF_Boss", ModificatorName.Jumper)]
		public void TheLandingLeadsToItsBossWhichAttacksThreeHitsLoseAndTheLastMarkerWins(BiomeName biome, SceneName landing, SceneName boss, SceneName next, string achievement, ModificatorName tool)
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossRaceTests.Play(typed, biome, landing, boss, next, achievement, tool);
			}
			finally
			{
				// The start's reader of the typed lines ends with the test.
				typed.lines.CompleteAdding();
			}
		}

		private static void Play(TypedLines typed, BiomeName biome, SceneName landing, SceneName boss, SceneName next, string achievement, ModificatorName tool)
		{
			// The bosses' attacks are drawn at random: one seed, so that a late tornado can't leave the car at STB's last marker;
			// GFB's, where the car jumps a totem just before its last marker and meets it in the air.
			UnityEngine.Random.InitState(tool == ModificatorName.Jumper ? 15 : 1);
			BossScenes.BootIntoSlot(slot => BossRaceTests.BeforeBoss(slot, biome), typed);
			if (tool != ModificatorName.None)
			{
				ItemManager.I.SetModItemAmount(tool, tool == ModificatorName.Jumper ? 20 : 12);
			}
			BossRaceTests.Fight(typed, landing, boss, next, achievement, tool);
		}

		private static void Fight(TypedLines typed, SceneName landing, SceneName boss, SceneName next, string achievement, ModificatorName tool = ModificatorName.None)
		{
			// The journey continued from the title (its play leaves the master menu on its in-game table, as the pause finds it).
			typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, BossScenes.kDeltaTime, 600));
			JourneyTests.PickAndPlay(typed, (MasterMenuInternal.MasterMenuController)Fields.Get(MasterMenu.I, "_controller"));
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), BossScenes.kDeltaTime, 600));
			Quest quest = BossRaceTests.TalkAndRace(typed, boss);

			BaseRaceManager manager = Object.FindObjectOfType<BaseRaceManager>();
			Assert.True(BossScenes.Drive(manager, () => ((CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup")).alpha > 0f, 60));
			Assert.True(BossScenes.Drive(manager, () => manager.vehicle.damage >= 3, 150), "damage " + manager.vehicle.damage);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), BossScenes.kDeltaTime, 60 * 20));
			Assert.NotEqual(QuestState.Completed, quest.state);
			if (achievement == null)
			{
				return;
			}

			BossRaceTests.Race(typed, boss);
			manager = Object.FindObjectOfType<BaseRaceManager>();
			List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
			int frame = 0;
			Assert.True(BossScenes.Drive(manager, () =>
			{
				// The held tool used every five seconds once the slots show it.
				// GFB's jumper: used when a totem comes 1.3 to 1.6 ahead, or the bear comes up close with no totem near.
				if (tool == ModificatorName.Jumper ? BossRaceTests.JumpNow(manager) : tool != ModificatorName.None && ++frame % 300 == 0
					&& Object.FindObjectOfType<UIModificatorController>() != null)
				{
					typed.Type("Use");
				}
				return SaveManager.I.activeSlot.isNewBiome;
			}, 150), "damage " + manager.vehicle.damage);
			Assert.True(manager.vehicle.isInvulnerable);
			Assert.Equal(QuestState.Completed, quest.state);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == next.ToString(), BossScenes.kDeltaTime, 60 * 20));
			Assert.Contains(achievement, earned);

			// The win's lock on the master menu ends with its transition: in the outro Key_Esc opens the menu; in the next
			// landing Button_Start pauses and Use resumes.
			EngineLoop.Run(60, BossScenes.kDeltaTime);
			typed.Type(next == SceneName.Outro ? "Key_Esc" : "Button_Start");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, BossScenes.kDeltaTime, 60));
			if (next != SceneName.Outro)
			{
				Assert.Equal(0f, Time.timeScale);
				typed.Type("Use");
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed && Time.timeScale == 1f, BossScenes.kDeltaTime, 60));
			}
		}

		private static bool JumpNow(BaseRaceManager manager)
		{
			float x = manager.vehicle.transform.position.x;
			List<float> ahead = new List<GFB_TotemObstacle>(Object.FindObjectsOfType<GFB_TotemObstacle>()).ConvertAll(t => t.transform.position.x - x);
			GFB_BearBoss bear = (GFB_BearBoss)Fields.Get(manager, "_boss");
			return manager.vehicle.condition.isJumpable && Object.FindObjectOfType<UIModificatorController>() != null && (ahead.Exists(d => d > 1.3f && d < 1.6f)
				|| Fields.Get(bear, "_state").ToString() == "Approaching" && x - bear.transform.position.x < 1.5f && !ahead.Exists(d => d > 0f && d < 4.5f));
		}

		private static void BeforeBoss(SaveSlot slot, BiomeName biome)
		{
			slot.biomeName = biome;
			slot.tutorialState = TutorialState.Complete;
			SlotBiomeData.PersistentBiomeData landings = slot.persistentBiomeData;
			switch (biome)
			{
				case BiomeName.NightForest: landings.nf.landing.sceneState = NFL_SceneState.BeforeBoss; break;
				case BiomeName.WinterForest: landings.wf.landing.sceneState = WFL_SceneState.BeforeBoss; break;
				case BiomeName.GreenForest: landings.gf.landing.sceneState = GFL_SceneState.BeforeBoss; break;
				case BiomeName.Steppe: landings.st.landing.sceneState = STL_SceneState.BeforeBoss; break;
				case BiomeName.RockyMountains: landings.rm.landing.sceneState = RML_SceneState.BeforeBoss; break;
				case BiomeName.KeleCity: landings.kc.landing.sceneState = KCL_SceneState.BeforeBoss; break;
				case BiomeName.DustyDesert: landings.dd.landing.sceneState = DDL_SceneState.BeforeBoss; landings.dd.landing.carRestored = true; break;
				case BiomeName.Swamp: landings.sw.landing.sceneState = SWL_SceneState.BeforeBoss; break;
				case BiomeName.Final: landings.fb.landing.sceneState = FBL_SceneState.Arrival; break;
			}
		}

		// The boss talk: its clue tapped, its lines (each said for its time) end by selecting the boss quest (FBL's arrival
		// talk, once the car is pulled in, selects it and gives the world back).
		private static Quest TalkAndRace(TypedLines typed, SceneName boss)
		{
			typed.Type("LeftClue");
			Assert.True(EngineLoop.RunUntil(() => QuestManager.I.isBossQuestSelected && Object.FindObjectOfType<LND_WorldZone>().isUnlocked, BossScenes.kDeltaTime, 60 * 20));
			BossRaceTests.Race(typed, boss);
			return QuestManager.I.mainQuest;
		}

		// The repair box (below the shop) pressed until the car leaves for the boss race.
		private static void Race(TypedLines typed, SceneName boss)
		{
			typed.Type("Down");
			for (int i = 0; i < 10 && SceneManager.GetActiveScene().name != boss.ToString(); i++)
			{
				typed.Type("Use");
				EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == boss.ToString(), BossScenes.kDeltaTime, 120);
			}
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == boss.ToString() && Object.FindObjectOfType<BaseRaceManager>()?.vehicle != null, BossScenes.kDeltaTime, 60 * 20));
		}

		// DDB from DDL, as the theory's rows: the tomb (DDE) done and the desert's three quests completed by the races, the
		// landing stays at its step before the boss, and the promise taken (the main quest) opens its boss talk. The test plays
		// the same engine parts as the theory.
		[Fact]
		public void TheDesertLandingLeadsToDDBWhichAttacksThreeHitsLoseAndTheLastMarkerWins()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					BossRaceTests.BeforeBoss(slot, BiomeName.DustyDesert);
					slot.persistentBiomeData.dd.challenge.isComplete = true;
				}, typed);
				QuestManager.I.CompleteQuest(QuestName.DD_CactusJuice);
				QuestManager.I.CompleteQuest(QuestName.DD_Rain);
				QuestManager.I.CompleteQuest(QuestName.DD_Battery);
				QuestManager.I.SelectMainQuest(QuestName.DD_Promise);
				BossRaceTests.Fight(typed, SceneName.DDL, SceneName.DDB, SceneName.SWL, "DD_Boss");
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// KCB's later runs (the intro seen this session, as the slot keeps it): the giant, revealed ahead of the car, walks
		// slower than it until it is beside it, and attacks; with nothing pressed its hits crash the car and the race fails
		// back to KCL. The next race, boosted (Use on held boosters every five seconds), leaves the giant behind and wins.
		[Fact]
		public void TheKeleCityGiantAttacksInLaterRunsTooWhereBoostsOutrunIt()
		{
			TypedLines typed = new TypedLines();
			try
			{
				UnityEngine.Random.InitState(1);
				BossScenes.BootIntoSlot(slot =>
				{
					BossRaceTests.BeforeBoss(slot, BiomeName.KeleCity);
					slot.sessionBiomeData.kc.boss.intro = false;
				}, typed);
				ItemManager.I.SetModItemAmount(ModificatorName.Booster, 12);
				BossRaceTests.Fight(typed, SceneName.KCL, SceneName.KCB, SceneName.DDL, "KC_Boss", ModificatorName.Booster);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// RMB from the landing: the eye boss's intro hands out the salt (the player holds two, bought in a shop), whose shot
		// (Use) hurts the eye and ends the intro (the boss photo unlocked); the eye's beam then hits the car three times, its
		// animator crashes it and the race fails back to RML. The next run the race hands out the second salt: its shot shuts
		// the eye, and the car reaches the last marker: the quest completed, the achievement earned and RMF loaded.
		[Fact]
		public void TheRockyMountainLandingLeadsToTheEyeBossWhoseIntroEndsOnASaltShot()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => BossRaceTests.BeforeBoss(slot, BiomeName.RockyMountains), typed);
				ItemManager.I.SetModItemAmount(ModificatorName.Salt, 2);
				SceneLoadManager.I.LoadScene(SceneName.RML);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "RML", BossScenes.kDeltaTime, 600));
				Quest quest = BossRaceTests.TalkAndRace(typed, SceneName.RMB);
				RMB_Manager manager = Object.FindObjectOfType<RMB_Manager>();
				CanvasGroup counters = (CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup");

				Assert.True(BossScenes.Drive(manager, () => Object.FindObjectOfType<UIModificatorController>() != null, 60));
				typed.Type("Use");
				Assert.True(BossScenes.Drive(manager, () => manager.boss.damage == 1 && counters.alpha > 0f, 30));
				Assert.Equal(TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.RM_Photo_Boss));
				Assert.True(BossScenes.Drive(manager, () => manager.vehicle.damage >= 3, 30));
				Assert.IsType<EyeBossInternal.EyeBeamDamager>(manager.vehicle.lastHitDamager);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "RML", BossScenes.kDeltaTime, 60 * 20));
				Assert.NotEqual(QuestState.Completed, quest.state);

				// The next run (no intro): the race hands out a salt, whose shot shuts the eye; the car reaches the last marker.
				BossRaceTests.Race(typed, SceneName.RMB);
				manager = Object.FindObjectOfType<RMB_Manager>();
				Assert.True(BossScenes.Drive(manager, () => Object.FindObjectOfType<UIModificatorController>() != null, 60));
				typed.Type("Use");
				Assert.True(BossScenes.Drive(manager, () => SaveManager.I.activeSlot.isNewBiome, 120));
				Assert.Equal(QuestState.Completed, quest.state);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "RMF", BossScenes.kDeltaTime, 60 * 20));
				Assert.Contains("RM_Boss", SaveManager.I.achievements.simpleAchievements.keys);
			}
			finally
			{
				// The start's reader of the typed lines ends with the test.
				typed.lines.CompleteAdding();
			}
		}
	}
}
