using System;
using System.Collections.Generic;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class IntroTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// A new journey picked from the title by typed lines plays the intro, whose end goes on to the tutorial race, which
		// marks the slot. At each of the race's stops the player picks a power-up (Up/Down to it, Use): any at the totem,
		// the bumper at the snowdrift, the jumper over the ice pit, the booster up the hill, then, the slots full, the
		// highlighted one wasted and the jumper that comes in its place. Then the free ride begins. The next session continues the slot in the
		// tutorial race.
		[Fact]
		public void ANewJourneyPlaysTheIntroAndTheTutorialRaceToItsFreeRide()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				JourneyTests.Press(typed, "Right");
				JourneyTests.PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Intro, kDeltaTime, 600));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Tutorial, kDeltaTime, 60 * 30));
				Assert.Equal(TutorialState.Race, SaveManager.I.activeSlot.tutorialState);

				ModificatorName[] picks = { ModificatorName.Jumper, ModificatorName.Bumper, ModificatorName.Jumper, ModificatorName.Booster, ModificatorName.None, ModificatorName.Jumper };
				int stop = 0;
				TutorialVehicleController car = (TutorialVehicleController)BaseRaceManager.I.vehicle;
				for (int i = 0; i < 60 * 120 && car.mode == TutorialVehicleController.Mode.Tutorial; i++)
				{
					EngineLoop.Step(kDeltaTime);
					RaceInventory inventory = RaceInventory.I;
					// A stop: time stands and the slots wait for a power-up.
					if (stop < picks.Length && inventory != null && Time.timeScale == 0f && !inventory.slotsController.isLocked)
					{
						EngineLoop.RunUntil(() => false, kDeltaTime, 30);
						for (int k = 0; k < 3; k++)
						{
							List<BaseModificatorSlot> slots = new List<BaseModificatorSlot>(inventory.slotsController.slots);
							InventoryModificatorSlot current = (InventoryModificatorSlot)slots.Find(s => s.backlight.isCurrent);
							InventoryModificatorSlot wanted = (InventoryModificatorSlot)slots.Find(s => s.controller != null && s.controller.name == picks[stop]);
							if (wanted == null || current == wanted)
							{
								break;
							}
							JourneyTests.Press(typed, wanted.index < current.index ? "Up" : "Down");
						}
						JourneyTests.Press(typed, "Use");
						stop++;
					}
				}
				// The free ride: the car as in a real race, with its lives. It ends when the car breaks down (the stand-in's
				// physics turns no car over: the test stops here).
				Assert.Equal(TutorialVehicleController.Mode.Real, car.mode);
				Assert.True(EngineLoop.RunUntil(() => RaceInventory.I.lives.isActive && Time.timeScale == 1f, kDeltaTime, 600));
				Assert.Equal(TutorialState.Race, SaveManager.I.activeSlot.tutorialState);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}

			EngineLoop.Reset();
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => SaveManager.I != null, kDeltaTime, 10));
				MasterMenuSceneLoader loader = new MasterMenuSceneLoader();
				loader.ScheduleScene(SaveManager.I.GetSlot(1));
				Assert.Equal(SceneName.Tutorial, loader.sceneToLoad);
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}
	}
}
