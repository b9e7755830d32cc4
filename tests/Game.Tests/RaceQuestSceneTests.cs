// Quest obstacles whose performing does more than count a step: the travel book photo the dead tree's chop unlocks.
using Quests;
using TravelBook;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceQuestSceneTests : SaveFolderTest
	{
		// NFR loaded from the start with the dead trees selected: the axe's chop (its clip's event, its ray meeting the tree's
		// chop trigger: PowerUpUseTests) performs one of its dead trees, laid ahead of the car: a done step for the quest, the
		// slot's perform storage marked, the dead tree photo unlocked in the travel book; the chop trigger is off, so the same
		// tree is chopped once.
		[Fact]
		public void ChoppingADeadTreeCountsAStepAndUnlocksItsPhoto()
		{
			RaceDriveTests.Race(BiomeName.NightForest, SceneName.NFR, QuestName.NF_DeadTrees);
			Quest quest = QuestManager.I.mainQuest;
			DeadTreeQuest tree = RaceDamageTests.Obstacle<DeadTreeQuest>();
			tree.OnSpawn(new Vector2(BaseRaceManager.I.vehicle.transform.position.x + 10f, 0f));
			DeadTreeChopTrigger chop = (DeadTreeChopTrigger)Fields.Get(tree, "_chopTrigger");
			Assert.True(chop.gameObject.activeSelf);
			Assert.Equal(ContentState.Locked, TravelBookManager.I.GetContentState(ContentName.NF_Photo_DeadTree));

			tree.Perform();
			Assert.Equal(1, quest.doneStepCount);
			Assert.True(SaveManager.I.activeSlot.questObstaclePerformStorage.isPerformed[QuestObstaclePerformSaveKey.DeadTree]);
			Assert.Equal(ContentState.Unlocked, TravelBookManager.I.GetContentState(ContentName.NF_Photo_DeadTree));
			Assert.False(chop.gameObject.activeSelf);
		}
	}
}
