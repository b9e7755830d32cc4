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
		[InlineData(6, BiomeName.NightForest, SceneName.NFR, QuestName.NONE, "TreefallObstacle,HillObstacle")]
		[InlineData(7, BiomeName.NightForest, SceneName.NFR, QuestName.NF_DeadTrees, "DeadTreeQuest")]
		[InlineData(7, BiomeName.NightForest, SceneName.NFR, QuestName.NF_Saplings, "YoungTreeQuest")]
		[InlineData(7, BiomeName.WinterForest, SceneName.WFR, QuestName.NONE, "IceLakeObstacle")]
		[InlineData(7, BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Snowmen, "SnowmenQuest")]
		[InlineData(7, BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Hares, "HareCarrotQuest")]
		[InlineData(4, BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Blueberries, "BlueberryQuest")]
		public void EachForestObstacleIsLaidAndMet(int seed, BiomeName biome, SceneName scene, QuestName quest, string kinds)
		{
			// The track is drawn at random: one seed, so that each run lays the same obstacles.
			Random.InitState(seed);
			bool side = quest == QuestName.WF_Blueberries;
			TypedLines tools = quest is QuestName.NONE or QuestName.WF_Snowmen or QuestName.WF_Hares ? new TypedLines() : null;
			BossScenes.BootIntoSlot(slot => slot.biomeName = biome, tools);
			ItemManager.I.SetModItemAmount(ModificatorName.Bumper, tools != null ? 12 : 0);
			if (side)
			{
				QuestManager.I.SelectSideQuest(quest);
			}
			else
			{
				QuestManager.I.SelectMainQuest(quest);
			}
			BaseVehicleController vehicle = null;
			HashSet<string> seen = new HashSet<string>();
			bool felled = false, cut = false;
			int frame = 0;

			string faults = RaceDriveTests.Drive(40f, () =>
			{
				vehicle = vehicle ?? BaseRaceManager.I.vehicle;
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
			}, () => BossScenes.Load<BaseUsualRaceManager>(scene), () => !kinds.Split(',').Except(seen).Any() && (scene != SceneName.NFR || quest != QuestName.NONE || felled && cut)
				&& (kinds != "IceLakeObstacle" || SceneLoadManager.I.currentSceneName == SceneName.WFL) && (quest != QuestName.WF_Hares && !side || SaveManager.I.activeSlot.questStorage.quests[quest].doneStepCount >= 1),
				tools: tools);

			Assert.True(faults.Length == 0, faults);
			Assert.True(!kinds.Split(',').Except(seen).Any(), string.Join(",", seen));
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

		// With the sleepers the main quest, the crow's tutorial shows; the car meeting the first sleeper stops the race for the
		// crow's line, whose event lets the horn wake the sleepers: the typed CarHorn wakes the one in view (a step of the
		// quest) and ends the tutorial, kept in the slot.
		[Fact]
		public void TheHornWakesASleeperAfterTheCrowsTutorial()
		{
			TypedLines typed = new TypedLines();
			try
			{
				Random.InitState(7);
				BossScenes.BootIntoSlot(slot => slot.biomeName = BiomeName.WinterForest, typed);
				QuestManager.I.SelectMainQuest(QuestName.WF_Sleepers);
				ItemManager.I.SetModItemAmount(ModificatorName.Bumper, 12);
				WFR_Manager race = null;
				SleeperQuestSharedData shared = null;
				bool horned = false;

				string faults = RaceDriveTests.Drive(40f, () =>
				{
					shared = shared ?? (SleeperQuestSharedData)Fields.Get(Fields.Get(race.sleeperQuest, "_crowTutorial"), "_sharedData");
					if (!horned && shared.canBeAwaken)
					{
						typed.Type("CarHorn");
						horned = true;
					}
				}, () => race = BossScenes.Load<WFR_Manager>(SceneName.WFR), () => SaveManager.I.activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete
					&& SaveManager.I.activeSlot.questStorage.quests[QuestName.WF_Sleepers].doneStepCount == 1, tools: typed);

				Assert.True(faults.Length == 0, faults);
				Assert.True(horned);
				Assert.Equal(1, SaveManager.I.activeSlot.questStorage.quests[QuestName.WF_Sleepers].doneStepCount);
				Assert.True(SaveManager.I.activeSlot.persistentBiomeData.wf.race.sleeperTutorialComplete);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
