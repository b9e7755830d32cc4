using System;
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
			RaceStage.Set(berries, "_questName", (QuestNameStableEnum)QuestName.WF_Blueberries);
			RaceStage.Set(berries, "_type", QuestType.Side);
			RaceStage.Set(berries, "_state", QuestState.Unlocked);
			RaceStage.Set(berries, "_requiredStepCount", 2);
			RaceStage.Set(berries, "_biomeName", (BiomeNameStableEnum)BiomeName.WinterForest);
			QuestPresetContainer.BiomeQuestPreset biome = new QuestPresetContainer.BiomeQuestPreset();
			RaceStage.Set(biome, "_biomeName", (BiomeNameStableEnum)BiomeName.WinterForest);
			QuestPresetContainer.QuestPresetList list = new QuestPresetContainer.QuestPresetList();
			RaceStage.Set(list, "_list", new[] { berries });
			RaceStage.Set(biome, "_quests", list);
			QuestPresetContainer container = ScriptableObject.CreateInstance<QuestPresetContainer>();
			RaceStage.Set(RaceStage.Get(container, "_questList"), "_list", new[] { biome });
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
			((Component)RaceStage.Get(prefab, "_recyclerSlave")).gameObject.AddComponent<BoxCollider2D>();
			((Component)RaceStage.Get(prefab, "_hintCameraZone")).gameObject.AddComponent<BoxCollider2D>();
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

		private static WunderCameraExtra.WunderCameraZone Hint(BlueberryQuest berry)
		{
			return (WunderCameraExtra.WunderCameraZone)RaceStage.Get(berry, "_hintCameraZone");
		}
	}
}
