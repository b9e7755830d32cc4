using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceTutorialTests : SaveFolderTest, IDisposable
	{
		public RaceTutorialTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The tutorial race's obstacle generator lays nothing of itself: the scenario feeds it obstacle types, and each
		// tick of the world builder lays the next fed one on the track; a type it has no config for is dropped.
		[Fact]
		public void TheTutorialObstacleGeneratorLaysOnlyTheObstaclesItIsFed()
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

		// The tutorial race loaded from the program's start: its manager's start loads the tutorial's own car and hands it
		// to the scenario, which marks the slot as in the tutorial race, puts the car in its forgiving mode and turns the
		// backpack's lives off for the first obstacle; no fault is logged on the way.
		[Fact]
		public void TheTutorialSceneRunsItsScenarioOnTheTutorialCar()
		{
			BossScenes.BootIntoSlot();
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			Console.SetError(faults);
			Tutorial_Manager manager;
			try
			{
				manager = BossScenes.Load<Tutorial_Manager>(SceneName.Tutorial);
				for (int i = 0; i < 60; i++)
				{
					EngineLoop.Step(RaceStage.kDeltaTime);
				}
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.True(faults.ToString() == "", faults.ToString());
			TutorialVehicleController car = Assert.IsType<TutorialVehicleController>(manager.vehicle);
			Assert.Equal(TutorialVehicleController.Mode.Tutorial, car.mode);
			Assert.Equal(TutorialState.Race, SaveManager.I.activeSlot.tutorialState);
			Assert.False(RaceInventory.I.lives.isActive);
		}

		/// <summary>The snowdrifts out of the pool.</summary>
		private static SnowdriftObstacle[] Laid(GameObject holder)
		{
			return System.Array.FindAll(holder.GetComponentsInChildren<SnowdriftObstacle>(true), o => !o.isInPool);
		}
	}
}
