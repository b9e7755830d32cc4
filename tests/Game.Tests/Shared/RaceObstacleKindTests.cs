// The helpers of RaceObstacleKindTests that other areas' tests use too: every test project compiles this part; the tests
// themselves are in ../RaceObstacleKindTests.cs.
using System;
using System.Linq;
using Obstacles;
using Obstacles.FenceInternal;
using Obstacles.TotemInternal;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	public partial class RaceObstacleKindTests
	{
		private const float kDeltaTime = 1f / 60f;
		/// <summary>Where a test's obstacle is spawned: ahead of the car, which drives on, so that it meets only the contacts the test sends.</summary>
		internal const float kAhead = 40f;

		/// <summary>The start's race in the biome, its obstacle generator held and what it had laid back in the pools, so that
		/// nothing but the test's obstacle meets the car; the pool of the race's own T (its config's).</summary>
		internal static ComponentPool<BaseObstacle> Pool<T>(BiomeName biome, SceneName scene) where T : BaseObstacle
		{
			RaceDriveTests.Race(biome, scene);
			ObstacleGenerator generator = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			generator.enabled = false;
			foreach (BaseObstacle laid in UnityEngine.Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
			{
				laid.Recycle();
			}
			return Pool<T>();
		}

		/// <summary>The pool of the loaded race's own T (its obstacle generator's config's).</summary>
		internal static ComponentPool<BaseObstacle> Pool<T>() where T : BaseObstacle
		{
			ObstacleGenerator generator = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			ObstacleConfig[] configs = ((ObstacleConfigList)Fields.Get(generator, "_configsList")).list;
			int id = Array.FindIndex(configs, config => config.obstacle is T);
			Assert.True(id >= 0, typeof(T).Name);
			return ((ComponentPool<BaseObstacle>[])Fields.Get(generator, "_pools"))[id];
		}

		/// <summary>The loaded race's own prefab of T (its obstacle generator's config's), whose preset its pooled ones share.</summary>
		internal static T Prefab<T>() where T : BaseObstacle
		{
			ObstacleConfig[] configs = ((ObstacleConfigList)Fields.Get(BaseRaceManager.I.worldBuilder.obstacleGenerator, "_configsList")).list;
			return (T)configs.First(config => config.obstacle is T).obstacle;
		}

		/// <summary>The obstacle out of its pool (OnInstantiate, OnPop), spawned on the track at x kAhead.</summary>
		internal static T Spawn<T>(ComponentPool<BaseObstacle> pool) where T : BaseObstacle
		{
			BaseObstacle obstacle = pool.Pop();
			obstacle.OnSpawn(new Vector2(kAhead, 0f));
			return (T)obstacle;
		}

		/// <summary>Steps the frames (the start's own run ended in a quit, after which EngineLoop.Run steps none).</summary>
		internal static void Run(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		/// <summary>The race vehicle's body trigger (tagged VehicleBody).</summary>
		internal static Collider2D Body()
		{
			return ((Component)Fields.Get(BaseRaceManager.I.vehicle, "_bodyTrigger")).GetComponent<Collider2D>();
		}
	}
}
