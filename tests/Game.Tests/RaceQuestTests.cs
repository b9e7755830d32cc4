using System;
using System.Linq;
using DALRITRO.Utilities;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceQuestTests : SaveFolderTest, IDisposable
	{
		// A Winter Forest journey whose quest presets (Resources) list the blueberry side quest: two berries to take.
		public RaceQuestTests()
		{
			RaceStage.Open();
			SaveManager.I.activeSlot.biomeName = BiomeName.WinterForest;
			QuestPreset berries = ScriptableObject.CreateInstance<QuestPreset>();
			RaceStage.Fill(berries, null, 0);
			Fields.Set(berries, "_questName", (QuestNameStableEnum)QuestName.WF_Blueberries);
			Fields.Set(berries, "_type", QuestType.Side);
			Fields.Set(berries, "_state", QuestState.Unlocked);
			Fields.Set(berries, "_requiredStepCount", 2);
			Fields.Set(berries, "_biomeName", (BiomeNameStableEnum)BiomeName.WinterForest);
			QuestPresetContainer.BiomeQuestPreset biome = new QuestPresetContainer.BiomeQuestPreset();
			Fields.Set(biome, "_biomeName", (BiomeNameStableEnum)BiomeName.WinterForest);
			QuestPresetContainer.QuestPresetList list = new QuestPresetContainer.QuestPresetList();
			Fields.Set(list, "_list", new[] { berries });
			Fields.Set(biome, "_quests", list);
			QuestPresetContainer container = ScriptableObject.CreateInstance<QuestPresetContainer>();
			Fields.Set(Fields.Get(container, "_questList"), "_list", new[] { biome });
			RaceStage.Enable(container);
			Resources.Register("ScriptableObjects/QuestPresetContainer", container);
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// A quest obstacle generates only while its quest is selected; the riders taking a berry performs it once:
		// one done step for the quest and the slot's perform storage marked; the second berry completes the quest.
		[Fact]
		public void TakingBerriesAddsQuestStepsMarksThePerformStorageAndCompletesTheQuest()
		{
			KCR_Manager manager = RaceStage.Scene();
			manager.worldBuilder.Init();
			BlueberryQuest prefab = RaceStage.Prefab<BlueberryQuest>("Blueberry");
			ComponentPool<BaseObstacle> pool = new ComponentPool<BaseObstacle>(1, prefab, manager.worldBuilder.transform);
			QuestObstaclePerformStorage performed = SaveManager.I.activeSlot.questObstaclePerformStorage;
			Collider2D taker = new GameObject("Taker") { tag = "CollectableTaker" }.AddComponent<BoxCollider2D>();
			taker.gameObject.AddComponent<DriverCollectableTaker>();

			BlueberryQuest berry = (BlueberryQuest)pool.Pop();
			Assert.True(Hint(berry).state);
			Assert.False(berry.canGenerate);
			QuestManager.I.SelectSideQuest(QuestName.WF_Blueberries);
			Quest quest = QuestManager.I.sideQuest;
			Assert.Equal(QuestState.Active, quest.state);
			Assert.True(berry.canGenerate);
			Assert.False(performed.isPerformed[QuestObstaclePerformSaveKey.Blueberry]);

			berry.OnSpawn(new Vector2(5f, 0f));
			RaceStage.Send(berry, "OnTriggerEnter2D", taker);
			RaceStage.Send(berry, "OnTriggerEnter2D", taker);
			Assert.Equal(1, quest.doneStepCount);
			Assert.Equal(QuestObstaclePassState.Success, berry.passState);
			Assert.True(performed.isPerformed[QuestObstaclePerformSaveKey.Blueberry]);

			// The berry goes back to the pool and comes again, its camera hint off now; taken anew, it completes the quest.
			pool.Push(berry);
			berry = (BlueberryQuest)pool.Pop();
			Assert.Equal(QuestObstaclePassState.Ignored, berry.passState);
			Assert.False(Hint(berry).state);
			berry.OnSpawn(new Vector2(9f, 0f));
			RaceStage.Send(berry, "OnTriggerEnter2D", taker);
			Assert.Equal(2, quest.doneStepCount);
			Assert.Equal(QuestState.Completed, quest.state);
		}

		// The world builder's obstacle generator gives a quest obstacle no weight while its quest is not selected: nothing
		// is laid as the camera moves on; once the quest is selected, berries are laid on the track's path.
		[Fact]
		public void TheObstacleGeneratorLaysQuestObstaclesOnlyWhileTheirQuestIsSelected()
		{
			KCR_Manager manager = RaceStage.Scene();
			WorldBuilder builder = manager.worldBuilder;
			ObstacleGenerator obstacles = new GameObject("Obstacles").AddComponent<ObstacleGenerator>();
			obstacles.transform.SetParent(builder.transform, false);
			BlueberryQuest prefab = RaceStage.Prefab<BlueberryQuest>("Blueberry");
			Fields.Set(prefab, "_hintCameraZone", null);
			ObstacleConfig config = new ObstacleConfig();
			Fields.Set(config, "_obstacle", prefab);
			Fields.Set(config, "_pathGenerator", builder.surfacePathGenerator);
			Fields.Set(config, "_parent", obstacles.transform);
			Fields.Set(config, "_poolSize", 16);
			ObstacleConfigList configs = new ObstacleConfigList();
			Fields.Set(configs, "_list", new[] { config });
			Fields.Set(obstacles, "_configsList", configs);
			Fields.Set(obstacles, "_periodRange", new FloatRange(5f, 5f));
			Fields.Set(builder, "_obstacleGenerator", obstacles);
			builder.Init();

			manager.camera.transform.position = new Vector3(30f, 0f, 0f);
			EngineLoop.Run(20, RaceStage.kDeltaTime);
			Assert.Empty(obstacles.GetComponentsInChildren<BlueberryQuest>());

			QuestManager.I.SelectSideQuest(QuestName.WF_Blueberries);
			manager.camera.transform.position = new Vector3(60f, 0f, 0f);
			EngineLoop.Run(30, RaceStage.kDeltaTime);
			// One every period (5), on the path.
			BlueberryQuest[] berries = obstacles.GetComponentsInChildren<BlueberryQuest>().OrderBy(b => b.transform.position.x).ToArray();
			Assert.True(berries.Length > 1);
			for (int i = 0; i < berries.Length; i++)
			{
				BlueberryQuest berry = berries[i];
				Vector2 point = berry.transform.position;
				if (i > 0)
				{
					Assert.Equal(5f, point.x - berries[i - 1].transform.position.x, 3);
				}
				Assert.True(builder.surfacePathGenerator.Sample(ref point, out Vector2 self, true));
				// Lifted by its preset's offset.
				Assert.Equal(point.y + 0.8f, berry.transform.position.y, 3);
			}
		}

		private static WunderCameraExtra.WunderCameraZone Hint(BlueberryQuest berry)
		{
			return (WunderCameraExtra.WunderCameraZone)Fields.Get(berry, "_hintCameraZone");
		}
	}
}
