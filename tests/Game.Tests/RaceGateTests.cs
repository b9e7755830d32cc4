// The story gates into the event scenes, from the start: a gate trigger of the race scene spawns its gate while the biome's
// main quests come near the required count; the loaded vehicle crashing then plays the gate and leads into the event scene
// (NF's deer encounter plays in the race).
using System;
using System.IO;
using System.Reflection;
using MasterMenuInternal;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceGateTests : SaveFolderTest
	{
		/// <summary>The camera's trigger collider (tagged, its level the lowest).</summary>
		internal static Collider2D CameraTrigger(WunderCamera camera)
		{
			GameObject gameObject = new GameObject("CameraTrigger") { tag = "WunderCameraTrigger" };
			gameObject.AddComponent<WunderCameraExtra.WunderCameraTrigger>().camera = camera;
			return gameObject.AddComponent<BoxCollider2D>();
		}

		/// <summary>A game in slot 1 in the biome, its quests done as their completion saves them, the main quest selected (as
		/// the landing's board does), the start booted and the race loaded through the game's scene switch.</summary>
		private static BaseUsualRaceManager Into(BiomeName biome, SceneName race, QuestName main, QuestName[] done, Action<SaveSlot> prepare = null)
		{
			BossScenes.BootIntoSlot(slot =>
			{
				slot.biomeName = biome;
				prepare?.Invoke(slot);
			});
			foreach (QuestName quest in done)
			{
				QuestManager.I.CompleteQuest(quest);
			}
			QuestManager.I.SelectMainQuest(main);
			BaseUsualRaceManager manager = null;
			string faults = RaceDriveTests.Drive(3f, null, () => manager = BossScenes.Load<BaseUsualRaceManager>(race));
			Assert.True(faults.Length == 0, faults);
			return manager;
		}

		// From the start, with the biome's main quests done that the gate requires, the race spawns its gate (the table's
		// prefab). The crash stops the scene switcher and clears the track beyond the screen, the thrown Chu's slide fails the
		// race and the gate takes the fail over (no reload), places itself and, once Chu stood up and walked into its stop
		// zone, locks his walk, walks him by himself to its point and leads into the event scene.
		[Theory]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, SceneName.KCE, "_entrancePoint", new[] { QuestName.KC_MushroomJuice, QuestName.KC_Spices })]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, SceneName.GFE, "_chuWoodsPoint", new[] { QuestName.GF_Frogs, QuestName.GF_BearHouses, QuestName.GF_Fawns })]
		[InlineData(BiomeName.Steppe, SceneName.STR, SceneName.STE, "_chuHeadInPoint", new[] { QuestName.ST_Billboards, QuestName.ST_Dew, QuestName.ST_Hat })]
		public void FromTheStartACrashIntoTheRequiredGateLeadsIntoTheEventScene(BiomeName biome, SceneName race, SceneName scene, string point, QuestName[] done)
		{
			BaseUsualRaceManager manager = RaceGateTests.Into(biome, race, QuestName.NONE, done);
			BaseVehicleController vehicle = manager.vehicle;
			MonoBehaviour gate = (MonoBehaviour)Fields.Get(Fields.Get(manager, "_eventGateTrigger"), "_controller");
			Assert.False(gate.gameObject.activeSelf);

			// The car's animator's crash event (the stand-in's animator has no transitions: the test sends it).
			BossScenes.Send(vehicle, "AnimEvent_Crash");
			Assert.False(manager.switcher.enabled);
			Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
			string faults = RaceDriveTests.Drive(0f, null, () =>
			{
				Assert.True(EngineLoop.RunUntil(() => gate.gameObject.activeSelf && !manager.failController.enabled, BossScenes.kDeltaTime, 900));
				// Chu's stand-up clip ends in its event, then Bro walks away, Chu speaks, and his walk is the player's.
				BaseWalkController walk = (BaseWalkController)Fields.Get(vehicle.chuDriver.walk, "_autoWalkController");
				Assert.True(EngineLoop.RunUntil(() => !walk.isLocked, BossScenes.kDeltaTime, 600));
				// The camera's trigger entering the gate's stop zone (the trigger and the walk to it are played by the test); the gate
				// locks Chu's walk and walks him by himself to its point.
				BossScenes.Send((Component)Fields.Get(gate, "_stopZone"), "OnTriggerEnter2D", CameraTrigger(manager.camera));
				Transform target = (Transform)Fields.Get(gate, point);
				Assert.True(EngineLoop.RunUntil(() => Mathf.Abs(vehicle.chuDriver.transform.position.x - target.position.x) < 0.1f, BossScenes.kDeltaTime, 900));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == scene, BossScenes.kDeltaTime, 3000));
			});
			Assert.True(faults.Length == 0, faults);
		}

		// ST, from the start: below the minimum of done main quests no crash starts the gate; at the minimum only a crash on a
		// fence's vegetable does; while the pants quest is the main quest the gate is not even spawned.
		[Theory]
		[InlineData(1, true, false, false)]
		[InlineData(2, false, false, false)]
		[InlineData(2, true, false, true)]
		[InlineData(2, true, true, false)]
		public void STEGateStartsOnAFenceCrashAtTheMinimum(int done, bool fence, bool pants, bool started)
		{
			QuestName[] quests = new[] { QuestName.ST_Billboards, QuestName.ST_Dew }[..done];
			BaseUsualRaceManager manager = RaceGateTests.Into(BiomeName.Steppe, SceneName.STR, pants ? QuestName.ST_Pants : QuestName.ST_Hat, quests);
			Assert.Equal(!pants, Fields.Get(Fields.Get(manager, "_eventGateTrigger"), "_controller") != null);
			if (fence)
			{
				// The vegetable of the start's STR fence hitting the car's body.
				Obstacles.FenceInternal.Vegetable[] vegetables = (Obstacles.FenceInternal.Vegetable[])Fields.Get(Fields.Get(RaceObstacleKindTests.Prefab<Obstacles.FenceObstacle>(), "_preset"), "_vegetablePrefabs");
				BossScenes.Send((Component)Fields.Get(manager.vehicle, "_bodyTrigger"), "OnTriggerEnter2D", vegetables[0].GetComponent<Collider2D>());
			}
			BossScenes.Send(manager.vehicle, "AnimEvent_Crash");
			Assert.Equal(started, !manager.switcher.enabled);
			Assert.Equal(started, !manager.worldBuilder.obstacleGenerator.enabled);
		}
	
		// NF, from the start (the title, the journey's portrait, play: its landing; the race loaded as the landing's race starter
		// loads it): two main quests done (the deer's first stage), a crash starts the deer encounter: the track is cleared,
		// the race can't be left but the challenge can; the encounter takes the fail over, places itself and Chu stands up;
		// the zoom zone locks his walk and walks him to the deer, the choice popup opens, and Decline leaves the deer for its
		// second stage and the race for the landing.
		[Fact]
		public void FromTheStartACrashStartsTheDeerEncounterWhosePopupsDeclineEndsInTheLanding()
		{
			TypedLines typed = new TypedLines();
			TextReader stdin = Console.In;
			try
			{
				SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
				SaveManager.I.SelectSlot(0);
				SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
				SaveManager.I.activeSlot.biomeName.value = BiomeName.NightForest;
				SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = DALRITRO.Landings.NFL_SceneState.Usual;
				Console.SetIn(typed);
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				QuestManager.I.CompleteQuest(QuestName.NF_Mushrooms);
				QuestManager.I.CompleteQuest(QuestName.NF_RareTrees);
				JourneyTests.PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL && MasterMenu.I.state == MasterMenuState.Closed, BossScenes.kDeltaTime, 600));
				NFR_Manager manager = null;
				string faults = RaceDriveTests.Drive(3f, null, () => manager = BossScenes.Load<NFR_Manager>(SceneName.NFR));
				Assert.True(faults.Length == 0, faults);
				BaseVehicleController vehicle = manager.vehicle;
				NFE_Controller encounter = (NFE_Controller)Fields.Get(manager.eventTrigger, "_controller");

				// The car's animator's crash event (the stand-in's animator has no transitions: the test sends it).
				BossScenes.Send(vehicle, "AnimEvent_Crash");
				Assert.False(manager.switcher.enabled);
				Assert.False(manager.worldBuilder.obstacleGenerator.enabled);
				Assert.False(MasterMenu.I.leaveRaceButton.state);
				Assert.True(MasterMenu.I.leaveChallengeButton.state);
				faults = RaceDriveTests.Drive(0f, null, () =>
				{
					Assert.True(EngineLoop.RunUntil(() => encounter.gameObject.activeSelf && !manager.failController.enabled, BossScenes.kDeltaTime, 900));
					BaseWalkController walk = (BaseWalkController)Fields.Get(vehicle.chuDriver.walk, "_autoWalkController");
					Assert.True(EngineLoop.RunUntil(() => !walk.isLocked, BossScenes.kDeltaTime, 600));
					// The camera's trigger entering the zoom zone (NFR's camera holds no trigger: the test plays it).
					BossScenes.Send(encounter.GetComponentInChildren<WunderCameraExtra.WunderCameraZone>(), "OnTriggerEnter2D", CameraTrigger(manager.camera));
					NFE_ChoicePopup popup = (NFE_ChoicePopup)Fields.Get(encounter, "_popup");
					Assert.True(EngineLoop.RunUntil(() => popup.buttonState, BossScenes.kDeltaTime, 900));
					Assert.True(Mathf.Abs(((Transform)Fields.Get(encounter, "_chuDeerPoint")).position.x - vehicle.chuDriver.transform.position.x) < 0.1f);
					JourneyTests.Press(typed, "Decline");
					Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL, BossScenes.kDeltaTime, 1200));
				});
				Assert.True(faults.Length == 0, faults);
				Assert.Equal(NFE_Helper.State.Second, SaveManager.I.activeSlot.persistentBiomeData.nf.challenge.state);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// NF, from the start: the deer's saved stage sets the count of done main quests it needs (first: two, second: three);
		// one quest fewer with a main quest on spawns it but a crash doesn't start it; once finished it never spawns.
		[Theory]
		[InlineData(NFE_Helper.State.First, 1, true, false)]
		[InlineData(NFE_Helper.State.Second, 2, true, false)]
		[InlineData(NFE_Helper.State.Second, 3, true, true)]
		[InlineData(NFE_Helper.State.Finished, 3, false, false)]
		public void NFEStartsOnACrashOnceItsStageHasEnoughQuestsDone(NFE_Helper.State stage, int done, bool spawned, bool started)
		{
			QuestName[] quests = new[] { QuestName.NF_Mushrooms, QuestName.NF_RareTrees, QuestName.NF_DeadTrees }[..done];
			BaseUsualRaceManager manager = RaceGateTests.Into(BiomeName.NightForest, SceneName.NFR, QuestName.NF_Saplings, quests, slot => slot.persistentBiomeData.nf.challenge.state = stage);
			Assert.Equal(spawned, Fields.Get(Fields.Get(manager, "_eventTrigger"), "_controller") != null);

			BossScenes.Send(manager.vehicle, "AnimEvent_Crash");
			Assert.Equal(started, !manager.switcher.enabled);
			Assert.Equal(started, MasterMenu.I.leaveChallengeButton.state);
		}
	
		// WF, from the start: by the saved stage, enough done main quests (first: two, second: three) make the wind event
		// required: the vehicle is kept alive through its crash from the start; one quest fewer with a main quest on makes it
		// possible: the vehicle is kept alive once a main quest is completed in this race. Finished: never.
		[Theory]
		[InlineData(WFE_Helper.State.First, 2, true, true)]
		[InlineData(WFE_Helper.State.First, 1, false, true)]
		[InlineData(WFE_Helper.State.Second, 2, false, true)]
		[InlineData(WFE_Helper.State.Finished, 3, false, false)]
		public void WFEKeepsTheVehicleAliveOnceItsStageHasEnoughQuestsDone(WFE_Helper.State stage, int done, bool alive, bool aliveAfterQuest)
		{
			QuestName[] quests = new[] { QuestName.WF_Ashberries, QuestName.WF_Sleepers, QuestName.WF_Snowmen }[..done];
			BaseUsualRaceManager manager = RaceGateTests.Into(BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Hares, quests, slot => slot.persistentBiomeData.wf.challenge.state = stage);
			Assert.Equal(alive, manager.vehicle.keepAlive);

			// The main quest's steps performed in the race (three in the start's table).
			QuestManager.I.IncreaseDoneStepsCount(QuestName.WF_Hares, 3);
			Assert.Equal(aliveAfterQuest, manager.vehicle.keepAlive);
		}

		// RM, from the start: the wall-split decoration comes at its moment where the ray there meets a surface, at the path's
		// height; RMR's RME gate pauses it while the gate is possible (one main quest short, a main quest on) or required (three
		// done), never once the challenge is complete. The start's RMR lays no wall-split decorations: the test builds the
		// generator, its path and the surface under it.
		[Theory]
		[InlineData(1, true, false, true)]
		[InlineData(2, true, false, false)]
		[InlineData(2, false, false, true)]
		[InlineData(3, false, false, false)]
		[InlineData(3, false, true, true)]
		public void TheRMEGatePausesTheWallSplitDecorationsPlacedOnTheSurface(int done, bool main, bool complete, bool placed)
		{
			QuestName[] quests = new[] { QuestName.RM_Sticks, QuestName.RM_BlackSlime, QuestName.RM_Salt }[..done];
			BaseUsualRaceManager manager = RaceGateTests.Into(BiomeName.RockyMountains, SceneName.RMR, main ? QuestName.RM_Feathers : QuestName.NONE, quests, slot => slot.persistentBiomeData.rm.challenge.isComplete = complete);
			WallSplitDecorationGenerator generator = RaceStage.Child<WallSplitDecorationGenerator>(manager.worldBuilder.transform, "WallSplit", 1);
			foreach (string material in new[] { "_baseCloudMaterial", "_normalCloudMaterial", "_meteoriteCloudMaterial", "_baseTintableMaterial", "_normalTintableMaterial", "_meteoriteTintableMaterial" })
			{
				Fields.Set(Fields.Get(generator, "_preset"), material, new Material((Shader)null));
			}
			DecorationConfig config = new DecorationConfig();
			Fields.Set(config, "_decoration", RaceStage.Prefab<ValleyWallSplitDecoration>("ValleyWallSplit"));
			Fields.Set(Fields.Get(generator, "_configsList"), "_list", new[] { config });
			Fields.Set(generator, "_firstMomentRange", new FloatRange(5f, 5f));
			PredefinedPathGenerator path = RaceStage.Child<PredefinedPathGenerator>(manager.worldBuilder.transform, "Path", 1);
			Fields.Set(Fields.Get(path, "_segmentGenerator"), "_path", new[] { new BezierCurve { p0 = Vector2.zero, p1 = new Vector2(10f, 5f), p2 = new Vector2(20f, 10f) } });
			Fields.Set(generator, "_pathGenerator", path);

			RacePickupPlacementTests.Surface<EdgeCollider2D>(SurfaceType.Ground, Vector3.zero, 0f).points = new[] { Vector2.zero, new Vector2(20f, 10f) };
			EngineLoop.Step(RaceStage.kDeltaTime);

			generator.Init();
			generator.Tick(6f);
			ValleyWallSplitDecoration decoration = generator.GetComponentInChildren<ValleyWallSplitDecoration>();
			Assert.Equal(placed, decoration != null);
			if (placed)
			{
				Assert.Equal(5f, decoration.transform.position.x, 3);
				Assert.Equal(2.5f, decoration.transform.position.y, 3);
			}
		}
	}
}
