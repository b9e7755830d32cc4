// Boss races from the start: a slot at its biome's step before the boss, the landing's boss talk, the race to the boss,
// its intro, its attack, a loss after three hits and a win at the last marker.
using System;
using System.Collections.Generic;
using System.Linq;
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
		// The slot at the biome's step before the boss: the boss talk (LeftClue) selects the boss quest, and the repair box
		// leads to the boss race. Its intro plays and ends (the race UI shows), the boss attacks (a damager of its own comes
		// alive), three of its hits crash the car and the race fails back to the landing; the next race, run to the last
		// marker, wins: the quest is completed, the achievement earned, the slot marked for the next biome, which loads.
		// The test plays the engine's part the stand-in lacks: it drives the car on (moves it) and sends the contacts (the
		// boss's hits on the car's body, the rider landing on the ground, the car's body passing the markers) and the
		// car's crash animation event.
		[Theory]
		[InlineData(BiomeName.NightForest, SceneName.NFL, SceneName.NFB, SceneName.WFL, "NF_Boss")]
		public void TheLandingLeadsToItsBossWhichAttacksThreeHitsLoseAndTheLastMarkerWins(BiomeName biome, SceneName landing, SceneName boss, SceneName next, string achievement)
		{
			TypedLines typed = new TypedLines();
			BossScenes.BootIntoSlot(slot => BossRaceTests.BeforeBoss(slot, biome), typed);
			SceneLoadManager.I.LoadScene(landing);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), BossScenes.kDeltaTime, 600));
			Quest quest = BossRaceTests.TalkAndRace(typed, boss);

			BaseRaceManager manager = Object.FindObjectOfType<BaseRaceManager>();
			Assert.True(BossRaceTests.Drive(manager, () => ((CanvasGroup)Fields.Get(manager.raceCounters, "_canvasGroup")).alpha > 0f, 60));
			Collider2D damager = null;
			Assert.True(BossRaceTests.Drive(manager, () => (damager = BossRaceTests.LiveDamager()) != null, 60));
			BodyTriggerController body = (BodyTriggerController)Fields.Get(manager.vehicle, "_bodyTrigger");
			for (int i = 0; i < 3; i++)
			{
				BossScenes.Send(body, "OnTriggerEnter2D", damager);
			}
			Assert.Equal(3, manager.vehicle.damage);
			BossScenes.Send(manager.vehicle, "AnimEvent_Crash");
			EngineLoop.Step(BossScenes.kDeltaTime);
			BossScenes.Send(Object.FindObjectOfType<ChuDriverCrashController>(), "OnTriggerEnter2D", Object.FindObjectOfType<UsualSurface>().GetComponent<Collider2D>());
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), BossScenes.kDeltaTime, 60 * 20));
			Assert.NotEqual(QuestState.Completed, quest.state);

			BossRaceTests.Race(boss);
			manager = Object.FindObjectOfType<BaseRaceManager>();
			HashSet<string> earned = (HashSet<string>)Fields.Get(AchievementProviderManager.I, "_triggeredKeys");
			Assert.True(BossRaceTests.Drive(manager, () => SaveManager.I.activeSlot.isNewBiome, 120));
			Assert.Equal(QuestState.Completed, quest.state);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == next.ToString(), BossScenes.kDeltaTime, 60 * 20));
			Assert.Contains(achievement, earned);
		}

		private static void BeforeBoss(SaveSlot slot, BiomeName biome)
		{
			slot.biomeName = biome;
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
			}
		}

		// The boss talk, pressed as its clue shows (the final landing has none), then the race.
		private static Quest TalkAndRace(TypedLines typed, SceneName boss)
		{
			EngineLoop.Run(60, BossScenes.kDeltaTime);
			typed.Type("LeftClue");
			Assert.True(EngineLoop.RunUntil(() => QuestManager.I.isBossQuestSelected, BossScenes.kDeltaTime, 60 * 60));
			BossRaceTests.Race(boss);
			return QuestManager.I.mainQuest;
		}

		// The repair box pressed: the car leaves for the race.
		private static void Race(SceneName boss)
		{
			EngineLoop.Run(60, BossScenes.kDeltaTime);
			((LND_BaseRepairBox)Object.FindObjectOfType(typeof(LND_BaseRepairBox))).OnPress();
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == boss.ToString() && Object.FindObjectOfType<BaseRaceManager>()?.vehicle != null, BossScenes.kDeltaTime, 60 * 20));
		}

		// A damager of the boss come alive: its collider enabled, tagged as the car's body finds it.
		private static Collider2D LiveDamager()
		{
			return Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("Damager") && c.GetComponent<IVehicleDamager>() != null);
		}

		// The car driven on at 8 units a second, its body passing the markers it reaches, until the condition holds.
		private static bool Drive(BaseRaceManager manager, Func<bool> until, float seconds)
		{
			Collider2D body = ((Component)Fields.Get(manager.vehicle, "_bodyTrigger")).GetComponent<Collider2D>();
			HashSet<Component> passed = new HashSet<Component>();
			for (int i = 0; i < seconds * 60; i++)
			{
				if (until())
				{
					return true;
				}
				manager.vehicle.transform.position += new Vector3(8f * BossScenes.kDeltaTime, 0f, 0f);
				foreach (Component marker in Object.FindObjectsOfType<BaseDistanceMarker>().Concat<Component>(Object.FindObjectsOfType<GFB_VehicleWakeUpTrigger>()))
				{
					if (marker.transform.position.x <= manager.vehicle.transform.position.x && passed.Add(marker))
					{
						BossScenes.Send(marker, "OnTriggerEnter2D", body);
					}
				}
				// The Night Forest boss's eyes meet the attack triggers it reaches.
				foreach (ChuchunyaVisionTrigger vision in Object.FindObjectsOfType<ChuchunyaVisionTrigger>())
				{
					foreach (ChuchunyaAttackTrigger trigger in Object.FindObjectsOfType<ChuchunyaAttackTrigger>())
					{
						if (trigger.transform.position.x <= vision.transform.position.x && passed.Add(trigger))
						{
							BossScenes.Send(vision, "OnTriggerEnter2D", trigger.GetComponent<Collider2D>());
						}
					}
				}
				EngineLoop.Step(BossScenes.kDeltaTime);
			}
			return until();
		}
	}
}
