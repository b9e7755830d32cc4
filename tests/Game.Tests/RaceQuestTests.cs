using System;
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceQuestTests : SaveFolderTest
	{
		// WFR loaded from the start, no quest selected; its blueberry (the side quest's obstacle, out of its generator's pool)
		// generates only while its quest is selected; the car's collectable taker taking a spawned berry performs it once: one
		// done step for the quest and the slot's perform storage marked; berries taken anew complete the quest (the start's
		// step count). The takings are sent as the engine reports the contact.
		[Fact]
		public void TakingBerriesAddsQuestStepsMarksThePerformStorageAndCompletesTheQuest()
		{
			RaceDriveTests.Race(BiomeName.WinterForest, SceneName.WFR);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Collider2D taker = vehicle.GetComponentInChildren<VehicleCollectableTaker>().GetComponent<Collider2D>();
			QuestObstaclePerformStorage performed = SaveManager.I.activeSlot.questObstaclePerformStorage;

			// The start's table gives the berries no hint camera zone: the one they show until first performed is made here.
			ComponentPool<BaseObstacle> pool = RaceObstacleKindTests.Pool<BlueberryQuest>();
			GameObject zone = new GameObject("Hint");
			zone.AddComponent<BoxCollider2D>();
			WunderCameraExtra.WunderCameraZone hint = zone.AddComponent<WunderCameraExtra.WunderCameraZone>();
			pool.list.ForEach(o => Fields.Set(o, "_hintCameraZone", hint));
			BlueberryQuest berry = (BlueberryQuest)pool.Pop();
			Assert.True(hint.state);
			Assert.False(berry.canGenerate);
			QuestManager.I.SelectSideQuest(QuestName.WF_Blueberries);
			Quest quest = QuestManager.I.sideQuest;
			Assert.Equal(QuestState.Active, quest.state);
			Assert.True(berry.canGenerate);
			Assert.False(performed.isPerformed[QuestObstaclePerformSaveKey.Blueberry]);

			// Laid on the track ahead of the car, lifted by its preset's offset.
			Vector2 point = new Vector2(vehicle.transform.position.x + 5f, 0f);
			Assert.True(BaseRaceManager.I.worldBuilder.surfacePathGenerator.Sample(ref point, out Vector2 self, true));
			berry.OnSpawn(point);
			Assert.Equal(point.y + 0.8f, berry.transform.position.y, 3);
			BossScenes.Send(berry, "OnTriggerEnter2D", taker);
			BossScenes.Send(berry, "OnTriggerEnter2D", taker);
			Assert.Equal(1, quest.doneStepCount);
			Assert.Equal(QuestObstaclePassState.Success, berry.passState);
			Assert.True(performed.isPerformed[QuestObstaclePerformSaveKey.Blueberry]);

			// Each berry comes again out of the pool, the camera hint off now; taken, it counts, till the quest is complete.
			for (int step = 2; step <= quest.requiredStepCount; step++)
			{
				pool.Push(berry);
				hint.state = true;
				berry = (BlueberryQuest)pool.Pop();
				Assert.Equal(QuestObstaclePassState.Ignored, berry.passState);
				Assert.False(hint.state);
				berry.OnSpawn(point);
				BossScenes.Send(berry, "OnTriggerEnter2D", taker);
				Assert.Equal(step, quest.doneStepCount);
			}
			Assert.Equal(QuestState.Completed, quest.state);
		}

		// RMR's obstacle generator (no quest selected) gives its quests' obstacles' configs no weight: the obstacles it lays as the
		// car drives on are all the race's own; once a quest (the feathers) is selected, its config weighs its probability (a
		// selected quest's obstacles laid: RaceDriveTests, RaceForestObstacleTests). (RMR: no obstacle of its ends the race.)
		[Fact]
		public void TheObstacleGeneratorLaysQuestObstaclesOnlyWhileTheirQuestIsSelected()
		{
			RaceDriveTests.Race(BiomeName.RockyMountains, SceneName.RMR);
			ObstacleGenerator generator = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			ObstacleConfig[] configs = ((ObstacleConfigList)Fields.Get(generator, "_configsList")).list;
			List<BaseObstacle> laid = new List<BaseObstacle>();
			generator.onSpawn += laid.Add;

			string faults = "";
			for (int second = 0; second < 30 && laid.Count < 2; second++)
			{
				faults += RaceDriveTests.Drive(1f);
			}

			Assert.True(faults.Length == 0, faults);
			Assert.True(laid.Count >= 2, "laid " + laid.Count);
			Assert.DoesNotContain(laid, o => o is BaseQuestObstacle);
			ObstacleConfig feathers = Array.Find(configs, config => config.obstacle is FeathersQuest);
			Assert.All(configs.Where(config => config.obstacle is BaseQuestObstacle), config => Assert.Equal(0f, config.probability));
			QuestManager.I.SelectMainQuest(QuestName.RM_Feathers);
			Assert.True(feathers.probability > 0f);
		}
	}
}
