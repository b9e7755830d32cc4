// The Night Forest's and Winter Forest's obstacles and quest obstacles from the start: each is laid on the track (the
// quests' with their quest selected) and met by the car without fault, doing what its code does.
using System.Collections.Generic;
using System.Linq;
using Quests;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceForestObstacleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The race in the biome, the quest selected (a side quest as a side quest), driven on; the kinds laid (each seen out of
		// its pool) and what the car met: a fallen tree's hit (its pass failed), the hill's engine cut, the ice lake's freeze,
		// which sticks the car and fails the race back to its landing, or the quest's steps done by driving (the hare caught,
		// the blueberry picked).
		[Theory]
		[InlineData(BiomeName.NightForest, SceneName.NFR, QuestName.NONE, "TreefallObstacle,HillObstacle")]
		[InlineData(BiomeName.NightForest, SceneName.NFR, QuestName.NF_DeadTrees, "DeadTreeQuest")]
		[InlineData(BiomeName.NightForest, SceneName.NFR, QuestName.NF_Saplings, "YoungTreeQuest")]
		[InlineData(BiomeName.WinterForest, SceneName.WFR, QuestName.NONE, "IceLakeObstacle")]
		[InlineData(BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Snowmen, "SnowmenQuest")]
		[InlineData(BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Hares, "HareCarrotQuest")]
		[InlineData(BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Blueberries, "BlueberryQuest")]
		public void EachForestObstacleIsLaidAndMet(BiomeName biome, SceneName scene, QuestName quest, string kinds)
		{
			// The track is drawn at random: one seed, so that each run lays the same obstacles.
			Random.InitState(7);
			bool side = quest == QuestName.WF_Blueberries;
			RaceDriveTests.Race(biome, scene, side ? QuestName.NONE : quest);
			if (side)
			{
				QuestManager.I.SelectSideQuest(quest);
			}
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			HashSet<string> seen = new HashSet<string>();
			bool felled = false, cut = false;
			int frame = 0;

			string faults = RaceDriveTests.Drive(40f, () =>
			{
				if (BaseRaceManager.I == null || ++frame % 10 != 0)
				{
					return;
				}
				cut |= !vehicle.condition.isEngineWorking;
				foreach (BaseObstacle obstacle in Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
				{
					seen.Add(obstacle.GetType().Name);
					felled |= obstacle is TreefallObstacle && ((TreefallObstacle)obstacle).passState == UsualObstaclePassState.Failure;
				}
			});

			Assert.True(faults.Length == 0, faults);
			Assert.Empty(kinds.Split(',').Except(seen));
			if (scene == SceneName.NFR && quest == QuestName.NONE)
			{
				Assert.True(felled && cut, "felled " + felled + ", cut " + cut);
			}
			if (kinds == "IceLakeObstacle")
			{
				Assert.Equal(SceneName.WFL, SceneLoadManager.I.currentSceneName);
				Assert.Equal(TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.WF_Photo_Lake));
			}
			if (quest == QuestName.WF_Hares || side)
			{
				Assert.True(SaveManager.I.activeSlot.questStorage.quests[quest].doneStepCount >= 1);
			}
		}
	}
}
