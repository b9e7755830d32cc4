// Quest obstacles whose performing does more than count a step: the travel book photo the dead tree's chop unlocks.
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

		/// <summary>The biome's quest presets (Resources): the one quest, unlocked, of the given steps.</summary>
		private static void Quest(BiomeName biome, QuestName name, QuestType type, int steps)
		{
			SaveManager.I.activeSlot.biomeName = biome;
			QuestPreset preset = ScriptableObject.CreateInstance<QuestPreset>();
			RaceStage.Fill(preset, null, 0);
			Fields.Set(preset, "_questName", (QuestNameStableEnum)name);
			Fields.Set(preset, "_type", type);
			Fields.Set(preset, "_state", QuestState.Unlocked);
			Fields.Set(preset, "_requiredStepCount", steps);
			Fields.Set(preset, "_biomeName", (BiomeNameStableEnum)biome);
			QuestPresetContainer.BiomeQuestPreset biomeQuests = new QuestPresetContainer.BiomeQuestPreset();
			Fields.Set(biomeQuests, "_biomeName", (BiomeNameStableEnum)biome);
			QuestPresetContainer.QuestPresetList list = new QuestPresetContainer.QuestPresetList();
			Fields.Set(list, "_list", new[] { preset });
			Fields.Set(biomeQuests, "_quests", list);
			QuestPresetContainer container = ScriptableObject.CreateInstance<QuestPresetContainer>();
			Fields.Set(Fields.Get(container, "_questList"), "_list", new[] { biomeQuests });
			RaceStage.Enable(container);
			Resources.Register("ScriptableObjects/QuestPresetContainer", container);
		}

		// The axe's chop (its animation event, its ray meeting the tree's chop trigger) performs a spawned dead tree: a done
		// step for the dead trees quest, the slot's perform storage marked, the dead tree photo unlocked in the travel book;
		// the chop trigger is off, so the same tree is chopped once.
		[Fact]
		public void ChoppingADeadTreeCountsAStepAndUnlocksItsPhoto()
		{
			Quest(BiomeName.NightForest, QuestName.NF_DeadTrees, QuestType.General, 3);
			QuestManager.I.SelectMainQuest(QuestName.NF_DeadTrees);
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
			Assert.Equal(1, QuestManager.I.mainQuest.doneStepCount);
			Assert.True(SaveManager.I.activeSlot.questObstaclePerformStorage.isPerformed[QuestObstaclePerformSaveKey.DeadTree]);
			Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.NF_Photo_DeadTree));
			Assert.False(chop.gameObject.activeSelf);
		}
	}
}
