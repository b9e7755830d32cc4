using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MasterMenuInternal;
using Tutorial;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceTutorialTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The tutorial race (loaded from the start) lays nothing of itself: its scenario feeds its obstacle generator the first
		// totem, laid on the track, and waits for its pass; each tick of the world builder lays the next fed type, on the
		// ground's path ahead of the car; a type it has no config for (a rock) is dropped.
		[Fact]
		public void TheTutorialObstacleGeneratorLaysOnlyTheObstaclesItIsFed()
		{
			BossScenes.BootIntoSlot(slot => slot.tutorialState = TutorialState.Race);
			Tutorial_Manager manager = BossScenes.Load<Tutorial_Manager>(SceneName.Tutorial);
			TutorialObstacleGenerator obstacles = (TutorialObstacleGenerator)manager.worldBuilder.obstacleGenerator;
			BaseObstacle totem = Assert.Single(Laid());
			Assert.IsType<TutorialTotemObstacle>(totem);
			EngineLoop.Run(5, kDeltaTime);
			Assert.Same(totem, Assert.Single(Laid()));

			obstacles.Feed(UsualObstacleType.Rock);
			EngineLoop.Run(2, kDeltaTime);
			Assert.Single(Laid());

			obstacles.Feed(UsualObstacleType.Snowdrift);
			obstacles.Feed(UsualObstacleType.Snowdrift);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(2, Laid().Length);
			EngineLoop.Step(kDeltaTime);
			BaseObstacle[] laid = Laid();
			Assert.Equal(2, laid.Count(o => o is TutorialSnowdriftObstacle));
			Vector2 point = laid.First(o => o is TutorialSnowdriftObstacle).transform.position;
			Assert.True(point.x > manager.vehicle.transform.position.x);
			float y = point.y;
			Assert.True(manager.worldBuilder.surfacePathGenerator.Sample(ref point, out Vector2 self, true));
			Assert.Equal(point.y, y, 3);
		}

		// A new journey picked from the title by typed lines plays the intro, whose end goes on to the tutorial race, which
		// marks the slot; a second session continues it there. At each of the race's stops the player picks a power-up (Up/Down
		// to it, Use): any at the totem, the bumper at the snowdrift, the jumper over the ice pit, the booster up the hill,
		// then, the slots full, the highlighted one wasted and the jumper that comes in its place. Then the free ride: the car
		// as in a real race, with its lives; the player presses nothing, its third hit there crashes it (its animator's
		// crash clip); on the way the car picks the mushrooms on its track (the money rises). The tutorial is complete and
		// the failed race goes on to NFL, where a third session continues it.
		[Fact]
		public void ANewJourneyPlaysTheIntroAndTheTutorialRaceToNFL()
		{
			TextReader stdin = Console.In;
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				JourneyTests.Press(typed, "Right");
				JourneyTests.PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Intro && SaveManager.I.activeSlot.tutorialState == TutorialState.Intro, kDeltaTime, 600));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Tutorial, kDeltaTime, 60 * 30));
				Assert.Equal(TutorialState.Race, SaveManager.I.activeSlot.tutorialState);

				typed = RaceTutorialTests.NextSession(typed, SceneName.Tutorial);
				Console.SetError(faults);
				ModificatorName[] picks = { ModificatorName.Jumper, ModificatorName.Bumper, ModificatorName.Jumper, ModificatorName.Booster, ModificatorName.None, ModificatorName.Jumper };
				int stop = 0;
				TutorialVehicleController car = (TutorialVehicleController)BaseRaceManager.I.vehicle;
				int money = ItemManager.I.money;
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
				Assert.Equal(picks.Length, stop);
				Assert.Equal(TutorialVehicleController.Mode.Real, car.mode);
				Assert.True(EngineLoop.RunUntil(() => car.state == VehicleState.Crashed, kDeltaTime, 60 * 120));
				Assert.True(ItemManager.I.money > money, "money " + money + " to " + ItemManager.I.money);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.NFL, kDeltaTime, 60 * 120));
				Assert.Equal(TutorialState.Complete, SaveManager.I.activeSlot.tutorialState);
				Assert.True(faults.ToString() == "", faults.ToString());

				typed = RaceTutorialTests.NextSession(typed, SceneName.NFL);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
				Console.SetError(stderr);
			}
		}

		/// <summary>The session ended (its slot saved as the program's quitting does), the next one booted: the title, the
		/// journey's portrait played (`""`, `Use`, `Use`) continues the journey in the scene.</summary>
		private static TypedLines NextSession(TypedLines typed, SceneName scene)
		{
			typed.lines.CompleteAdding();
			EngineLoop.Reset();
			typed = new TypedLines();
			Console.SetIn(typed);
			MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
			JourneyTests.PickAndPlay(typed, controller);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == scene, kDeltaTime, 600));
			Assert.Equal(1, SaveManager.I.activeSlotID);
			return typed;
		}

		/// <summary>The race's obstacles out of their generator's pools.</summary>
		private static BaseObstacle[] Laid()
		{
			ObstacleGenerator obstacles = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			return ((DALRITRO.Utilities.ComponentPool<BaseObstacle>[])Fields.Get(obstacles, "_pools")).SelectMany(pool => pool.list).Where(o => !o.isInPool).ToArray();
		}
	}
}
