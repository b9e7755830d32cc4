// STR's Puya mirage from the program's start: the hat quest selected at STL's callboard and half done in the race, the
// next obstacle passed plays it, and it is seen once per slot.
using DALRITRO.Landings;
using Mirage;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class MirageTests : SaveFolderTest
	{
		// STL's callboard (the bag, left of it), the hat (its third task), Back, the repair box below the bag (stop the tow,
		// repair, go): the car picks the hat twice in STR, then a passed obstacle plays the mirage (the gameplay paused, the car
		// invulnerable), the camera drives on past its completion marker and it ends, its seen flag kept in the slot, so it
		// is no longer possible.
		[Fact]
		public void TheMirageRunsOnceItsQuestIsHalfDoneAndAnObstaclePassedAndItsSeenFlagIsSaved()
		{
			TypedLines typed = new TypedLines();
			try
			{
				// The track is drawn at random: one seed, so that each run lays the same hats.
				Random.InitState(10);
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.Steppe;
					slot.persistentBiomeData.st.landing.sceneState = STL_SceneState.Usual;
				}, typed);
				SceneLoadManager.I.LoadScene(SceneName.STL);
				foreach (string line in "Key_I Left Use Down Down Use Back Key_I Down Use Use Use".Split(' '))
				{
					EngineLoop.RunUntil(() => false, 1f / 60f, 60);
					typed.Type(line);
				}
				Assert.True(EngineLoop.RunUntil(() => BaseRaceManager.I != null, 1f / 60f, 120));
				PuyaMirageController mirage = (PuyaMirageController)Fields.Get(BaseRaceManager.I, "_mirageController");
				Assert.True(mirage.trigger.isPossible);

				bool ran = false, invulnerable = false;
				string faults = RaceDriveTests.Drive(45f, () =>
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
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
