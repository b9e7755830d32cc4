// Quest obstacles whose performing does more than count a step: the travel book photo the dead tree's chop unlocks, and the
// steppe's and swamp's sub-scene quests, which take the crash over and play their scene.
using System;
using Quests;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	[Collection("Engine")]
	public class RaceQuestSceneTests : SaveFolderTest, IDisposable
	{
		public RaceQuestSceneTests()
		{
			RaceStage.Open();
			GameObject book = RaceStage.Prefab<TravelBookManager>("TravelBookManager").gameObject;
			Resources.Register("Prefabs/Managers/TravelBookManager", book);
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The axe's chop (its animation event, its ray meeting the tree's chop trigger) performs a spawned dead tree: a done
		// step for the dead trees quest, the slot's perform storage marked, the dead tree photo unlocked in the travel book;
		// the chop trigger is off, so the same tree is chopped once.
		[Fact]
		public void ChoppingADeadTreeCountsAStepAndUnlocksItsPhoto()
		{
			RaceGateTests.MainQuests(BiomeName.NightForest, 0, 3, QuestName.NF_DeadTrees);
			QuestManager.I.SelectMainQuest(QuestName.NF_DeadTrees);
			Quest quest = QuestManager.I.mainQuest;
			KCR_Manager manager = RaceStage.Scene();
			Fields.Set(manager, "_cameraParallax", manager.camera.gameObject.AddComponent<WunderCameraExtra.WunderCameraParallax>());
			manager.worldBuilder.Init();
			DeadTreeQuest prefab = RaceStage.Prefab<DeadTreeQuest>("DeadTree");
			DeadTreeQuest tree = (DeadTreeQuest)new ComponentPool<BaseObstacle>(1, prefab, new GameObject("Obstacles").transform).Pop();
			tree.OnSpawn(new Vector2(10f, 0f));
			DeadTreeChopTrigger chop = (DeadTreeChopTrigger)Fields.Get(tree, "_chopTrigger");
			Assert.True(chop.gameObject.activeSelf);
			Assert.Equal(ContentState.Locked, TravelBookManager.I.GetContentState(ContentName.NF_Photo_DeadTree));

			tree.Perform();
			Assert.Equal(1, quest.doneStepCount);
			Assert.True(SaveManager.I.activeSlot.questObstaclePerformStorage.isPerformed[QuestObstaclePerformSaveKey.DeadTree]);
			Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.NF_Photo_DeadTree));
			Assert.False(chop.gameObject.activeSelf);
		}
	
		// The sub-scene quests (the steppe's pants, the swamp's girlfriend), selected: the quest obstacle spawned on the track
		// places its sub-scene ahead. The vehicle crashes: the crash's fail is taken over (no reload), Chu stands up and walks into
		// the stop zone; the scene plays on (ST: Chu walks on to the witchdoctor, his photo is unlocked, the drum presentation
		// plays, its animator's state enter and exit) and the race scene is loaded anew.
		[Theory]
		[InlineData(BiomeName.Steppe)]
		[InlineData(BiomeName.Swamp)]
		public void ASubSceneQuestTakesTheCrashOverAndPlaysItsScene(BiomeName biome)
		{
			bool steppe = biome == BiomeName.Steppe;
			QuestName name = steppe ? QuestName.ST_Pants : QuestName.SW_Girlfriend;
			SceneName scene = steppe ? SceneName.STR : SceneName.SWR;
			RaceGateTests.MainQuests(biome, 0, 1, name);
			QuestManager.I.SelectMainQuest(name);
			EngineLoop.BuildSceneNames = new System.Collections.Generic.List<string> { scene.ToString() };
			KCR_Manager race = RaceStage.Scene();
			Fields.Set(race.switcher, "_currentBiomeScene", (SceneNameStableEnum)scene);
			Transform builder = race.worldBuilder.transform;
			ObstacleGenerator obstacles = steppe ? RaceStage.Child<STR_ObstacleGenerator>(builder, "Obstacles", 1) : (ObstacleGenerator)RaceStage.Child<SWR_ObstacleGenerator>(builder, "Obstacles", 1);
			BaseVehicleController vehicle = RaceGateTests.Race(race, obstacles);
			BaseUsualRaceManager manager = steppe ? RaceGateTests.Biome<STR_Manager>(race) : (BaseUsualRaceManager)RaceGateTests.Biome<SWR_Manager>(race);
			BaseQuestObstacle prefab = steppe ? RaceStage.Prefab<PantsQuest>("Pants") : (BaseQuestObstacle)RaceStage.Prefab<GirlfriendQuest>("Girlfriend");
			MonoBehaviour controller = (MonoBehaviour)Fields.Get(prefab, "_controller");
			RaceGateTests.Flat((PredefinedSegmentGenerator)Fields.Get(controller, "_segmentGenerator"));
			if (steppe)
			{
				Fields.Set(controller, "_drumPresentationPrefab", RaceStage.Prefab<DrumPresentation>("Drum"));
			}
			BaseObstacle quest = new ComponentPool<BaseObstacle>(1, prefab, obstacles.transform).Pop();
			controller = (MonoBehaviour)Fields.Get(quest, "_controller");
			quest.OnSpawn(new Vector2(10f, 0f));
			Assert.True(controller.gameObject.activeSelf);

			RaceGateTests.Crash(vehicle, RaceGateTests.Damager<Obstacles.RockInternal.RockDamager>(), true);
			Assert.True(EngineLoop.RunUntil(() => !manager.failController.enabled, RaceStage.kDeltaTime, 600));
			RaceStage.Send(vehicle.chuDriver.animationController, "AnimEvent_EndStandup");
			BaseWalkController walk = (BaseWalkController)Fields.Get(vehicle.chuDriver.walk, "_autoWalkController");
			Assert.True(EngineLoop.RunUntil(() => !walk.isLocked, RaceStage.kDeltaTime, 600));

			RaceStage.Send((Component)Fields.Get(controller, "_stopZone"), "OnTriggerEnter2D", RaceGateTests.CameraTrigger(manager.camera));
			if (steppe)
			{
				Assert.True(EngineLoop.RunUntil(() => TravelBookManager.I.GetContentState(ContentName.ST_Photo_Witchdoctor) == ContentState.Unlocked, RaceStage.kDeltaTime, 3000));
				BaseItemPresentation drum = (BaseItemPresentation)Fields.Get(controller, "_drumPresentation");
				Assert.True(EngineLoop.RunUntil(() => drum.gameObject.activeSelf, RaceStage.kDeltaTime, 600));
				((IAnimatorStateEnterSubscriber)drum).OnStateEnter(null, default, 0);
				EngineLoop.Run(10, RaceStage.kDeltaTime);
				((IAnimatorStateExitSubscriber)drum).OnStateExit(null, default, 0);
			}
			Assert.True(EngineLoop.RunUntil(() => manager == null, RaceStage.kDeltaTime, 1200));
			Assert.Equal(scene, SceneLoadManager.I.currentSceneName);
		}
	}
}
