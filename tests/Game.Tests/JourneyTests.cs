using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class JourneyTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		private static T Field<T>(object owner, string name)
		{
			return (T)Fields.Get(owner, name);
		}

		/// <summary>The start booted and the master menu opened by a typed line; its controller.</summary>
		internal static MasterMenuController BootToOpenMenu(TypedLines typed)
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
			typed.Type("");
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Open, kDeltaTime, 600));
			return Field<MasterMenuController>(MasterMenu.I, "_controller");
		}

		[Fact]
		public void SelectingANewSlotMakesItActiveAndSchedulesTheIntro()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = BootToOpenMenu(typed);
				JourneySelectionTable table = controller.journeySelectioTable;

				JourneySelectionSlot[] slots = Field<JourneySelectionSlot[]>(table, "_slots");
				int other = SaveManager.I.activeSlotID == 2 ? 1 : 2;
				Assert.Equal(TutorialState.NotStarted, SaveManager.I.GetSlot(other).tutorialState);

				// A journey chosen earlier left the tutorial scheduled; the new pick has to replace it.
				SaveManager.I.activeSlot.tutorialState = TutorialState.Race;
				controller.sceneLoader.ScheduleScene(SaveManager.I.activeSlot);
				SaveManager.I.activeSlot.tutorialState = TutorialState.NotStarted;
				Assert.Equal(SceneName.Tutorial, controller.sceneLoader.sceneToLoad);

				slots[other].Select();
				EngineLoop.RunUntil(() => false, kDeltaTime, 60); // Main asked the engine to quit: Run would run no frame.

				Assert.Equal(other, SaveManager.I.activeSlotID);
				Assert.Equal(SceneName.Intro, controller.sceneLoader.sceneToLoad);
				// The portrait's copy went through the depot the two tables share to the confirmation table.
				Assert.NotNull(Fields.Get(controller.tableSlider[MasterMenuTable.Name.CharacterConfirmation], "_portrait"));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		[Fact]
		public void ASlotSavedInOneSessionIsContinuedInTheNextIntoItsScene()
		{
			// The first session: a journey begun in slot 0 and brought past the tutorial to the steppe; ending the session saves it.
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			SaveManager.I.SelectSlot(0);
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			SaveManager.I.activeSlot.biomeName.value = BiomeName.Steppe;
			EngineLoop.Reset();

			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				// The next session boots and the menu opens with the slot's card on its portrait.
				MasterMenuController controller = BootToOpenMenu(typed);
				JourneySelectionSlot slot = Field<JourneySelectionSlot[]>(controller.journeySelectioTable, "_slots")[0];
				Assert.NotNull(Field<MasterMenuSlotCard>(slot, "_card"));

				// The slot picked goes to the confirmation table; its play button, once shown, continues the journey.
				slot.Select();
				CharacterConfirmationTable table = (CharacterConfirmationTable)controller.tableSlider[MasterMenuTable.Name.CharacterConfirmation];
				UIBacklightButton play = Field<UIBacklightButton>(table, "_playButtonBacklight");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == table && play.isAccessible, kDeltaTime, 300));
				play.Press();
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.STL && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
				Assert.Equal(0, SaveManager.I.activeSlotID);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		[Fact]
		public void TheSchedulerSendsEachTutorialStateToItsScene()
		{
			Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
			Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
			SaveSlot slot = SaveManager.I.GetSlot(0);
			MasterMenuSceneLoader loader = new MasterMenuSceneLoader();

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
