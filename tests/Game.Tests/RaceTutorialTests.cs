using System;
using System.Collections.Generic;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceTutorialTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The tutorial race's obstacle generator lays nothing of itself: the scenario feeds it obstacle types, and each
		// tick of the world builder lays the next fed one on the track; a type it has no config for is dropped.
		[Fact]
		public void TheTutorialObstacleGeneratorLaysOnlyTheObstaclesItIsFed()
		{
			RaceStage.Open();
			try
			{
				RaceTutorialTests.FedObstacles();
			}
			finally
			{
				RaceStage.Close();
			}
		}

		private static void FedObstacles()
		{
			KCR_Manager manager = RaceStage.Scene();
			WorldBuilder builder = manager.worldBuilder;
			GameObject holder = new GameObject("TutorialObstacles");
			holder.SetActive(false);
			holder.transform.SetParent(builder.transform, false);
			TutorialObstacleGenerator obstacles = holder.AddComponent<TutorialObstacleGenerator>();
			ObstacleConfig config = new ObstacleConfig();
			Fields.Set(config, "_obstacle", RaceStage.Prefab<SnowdriftObstacle>("Snowdrift"));
			Fields.Set(config, "_pathGenerator", builder.surfacePathGenerator);
			Fields.Set(config, "_parent", holder.transform);
			Fields.Set(config, "_poolSize", 2);
			ObstacleConfigList configs = new ObstacleConfigList();
			Fields.Set(configs, "_list", new[] { config });
			Fields.Set(obstacles, "_configsList", configs);
			holder.SetActive(true);
			Fields.Set(builder, "_obstacleGenerator", obstacles);
			builder.Init();

			manager.camera.transform.position = new Vector3(10f, 0f, 0f);
			EngineLoop.Run(5, RaceStage.kDeltaTime);
			Assert.Empty(Laid(holder));

			obstacles.Feed(UsualObstacleType.Hill);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			Assert.Empty(Laid(holder));

			obstacles.Feed(UsualObstacleType.Snowdrift);
			obstacles.Feed(UsualObstacleType.Snowdrift);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Single(Laid(holder));
			EngineLoop.Step(RaceStage.kDeltaTime);
			SnowdriftObstacle[] laid = Laid(holder);
			Assert.Equal(2, laid.Length);
			// Laid at the builder's moment (camera x + 2) plus the generator's offset (1), on the path.
			Vector2 point = laid[0].transform.position;
			Assert.Equal(13f, point.x, 3);
			Assert.True(builder.surfacePathGenerator.Sample(ref point, out Vector2 self, true));
			Assert.Equal(point.y, laid[0].transform.position.y, 3);
		}

		// A new journey picked from the title by typed lines plays the intro, whose end goes on to the tutorial race, which
		// marks the slot; a second session continues it there. At each of the race's stops the player picks a power-up (Up/Down
		// to it, Use): any at the totem, the bumper at the snowdrift, the jumper over the ice pit, the booster up the hill,
		// then, the slots full, the highlighted one wasted and the jumper that comes in its place. Then the free ride: the car
		// as in a real race, with its lives; the player presses nothing, the third obstacle it meets crashes it (its animator's
		// crash clip), the tutorial is complete and the failed race goes on to NFL, where a third session continues it.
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

		/// <summary>The snowdrifts out of the pool.</summary>
		private static SnowdriftObstacle[] Laid(GameObject holder)
		{
			return System.Array.FindAll(holder.GetComponentsInChildren<SnowdriftObstacle>(true), o => !o.isInPool);
		}
	}
}
