// STR's Puya mirage from the program's start: the pants quest half done, the next obstacle passed plays it, and it is
// seen once per slot.
using Mirage;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class MirageTests : SaveFolderTest
	{
		// The pants quest half done (its obstacles are not in the race's table: the test counts its steps), the car drives
		// through STR: a passed box plays the mirage (the gameplay paused, the car invulnerable), the camera drives on past
		// its completion marker and it ends, its seen flag kept in the slot, so it is no longer possible.
		[Fact]
		public void TheMirageRunsOnceItsQuestIsHalfDoneAndAnObstaclePassedAndItsSeenFlagIsSaved()
		{
			RaceDriveTests.Race(BiomeName.Steppe, SceneName.STR, QuestName.ST_Pants);
			PuyaMirageController mirage = (PuyaMirageController)Fields.Get(BaseRaceManager.I, "_mirageController");
			QuestManager.I.IncreaseDoneStepsCount(QuestName.ST_Pants, 2);
			Assert.True(mirage.trigger.isPossible);

			bool ran = false, invulnerable = false;
			string faults = RaceDriveTests.Drive(40f, () =>
			{
				ran |= mirage.isRunning;
				invulnerable |= mirage.isRunning && BaseRaceManager.I.vehicle.isInvulnerable;
			});

			Assert.True(faults.Length == 0, faults);
			Assert.True(ran && invulnerable);
			Assert.False(mirage.isRunning);
			Assert.True(SaveManager.I.activeSlot.mirageStorage.puya);
			Assert.False(mirage.trigger.isPossible);
		}
	}
}
