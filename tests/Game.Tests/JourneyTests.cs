/*
 * Plays the game end to end through lines typed on the console. The first test picks a new journey
 * in the second portrait and waits for the Intro in slot ID 1; then EngineLoop.Reset starts a
 * second run, which must find that portrait's card and play on into the Intro. The second test
 * checks which scene MasterMenuSceneLoader.ScheduleScene picks for each tutorial state.
 */
using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public partial class JourneyTests : SaveFolderTest
	{
		[Fact]
		public void ANewJourneyPickedInSlotOneLoadsTheIntroAndTheNextRunContinuesIt()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			// Console.In is swapped for the TypedLines reader, so the lines the test types are
			// what the game reads. The finally block puts the original reader back.
			Console.SetIn(typed);
			try
			{
				// The title, then the second portrait: its new journey gets a card and begins with the Intro scene.
				MasterMenuController controller = BootToOpenMenu(typed);
				Press(typed, "Right");
				PickAndPlay(typed, controller);
				// Waits up to 600 frames for the slot's tutorial state to reach Intro.
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I.activeSlot.tutorialState == TutorialState.Intro, kDeltaTime, 600));
				Assert.Equal(SceneName.Intro, SceneLoadManager.I.currentSceneName);
				Assert.Equal(1, SaveManager.I.activeSlotID);
				// Closes the first run's queue of typed lines before the reset, so nothing from
				// that run stays open.
				typed.lines.CompleteAdding();

				// The next run: the menu highlights the journey's portrait, whose play goes on with its scene.
				EngineLoop.Reset();
				typed = new TypedLines();
				Console.SetIn(typed);
				controller = BootToOpenMenu(typed);
				// Reads _slots[1] by reflection, the same slot as activeSlotID 1; the portrait
				// must now hold a card from the saved journey.
				Assert.NotNull(Field<MasterMenuSlotCard>(Field<JourneySelectionSlot[]>(controller.journeySelectioTable, "_slots")[1], "_card"));
				PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Intro, kDeltaTime, 600));
				Assert.Equal(1, SaveManager.I.activeSlotID);
			}
			finally
			{
				// Closes whichever TypedLines is current, which is the second one once the test
				// gets that far.
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		[Fact]
		public void TheSchedulerSendsEachTutorialStateToItsScene()
		{
			// Boots with zero frames, then steps at most ten frames until SaveManager exists.
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
			SaveSlot slot = SaveManager.I.GetSlot(0);
			MasterMenuSceneLoader loader = new MasterMenuSceneLoader();

			// Race goes to Tutorial, Complete with the Steppe biome goes to STL, and NotStarted
			// goes back to Intro.
			slot.tutorialState = TutorialState.Race;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.Tutorial, loader.sceneToLoad);

			slot.tutorialState = TutorialState.Complete;
			slot.biomeName.value = BiomeName.Steppe;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.STL, loader.sceneToLoad);

			slot.tutorialState = TutorialState.NotStarted;
			loader.ScheduleScene(slot);
			Assert.Equal(SceneName.Intro, loader.sceneToLoad);
		}
	}
}
