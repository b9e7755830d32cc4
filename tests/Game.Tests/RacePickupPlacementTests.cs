// Race pick-up placement tests: the pick-up generator casts down at its moment and sets the pick-up on the first surface
// it accepts; the ground and the surfaces over it are colliders tagged and layered as the scene's are.
using System;
using DALRITRO.Utilities;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePickupPlacementTests : SaveFolderTest, IDisposable
	{
		public RacePickupPlacementTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		/// <summary>The project's layer settings, named by the start, there before any of the game's code runs.</summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void NameLayers()
		{
			Start.Program.NameLayers();
		}

		/// <summary>A surface of the given type on the Ground layer, its collider placed by its transform.</summary>
		internal static T Surface<T>(SurfaceType type, Vector3 position, float angle) where T : Collider2D
		{
			GameObject gameObject = new GameObject(type.ToString()) { tag = "Surface", layer = SmartTagsAndLayers.Layers.Ground.Get };
			gameObject.transform.SetPositionAndRotation(position, Quaternion.AngleAxis(angle, Vector3.forward));
			Fields.Set(gameObject.AddComponent<UsualSurface>(), "_type", (SurfaceTypeStableEnum)type);
			return gameObject.AddComponent<T>();
		}

		// The rain's moment comes at x 5: the ray from above passes a bridge's deck (not a surface a pick-up takes) and a
		// trigger on another layer, and sets the rain drum on the sloping ground below, half a unit up.
		[Fact]
		public void TheRainPickupIsSetOnTheGroundTheRayMeets()
		{
			KCR_Manager manager = RaceStage.Scene();
			RainyPowerup rain = RaceStage.Prefab<RainyPowerup>("Rain");
			PowerupConfig config = new PowerupConfig();
			Fields.Set(config, "_powerup", rain);
			PowerupConfigList configs = new PowerupConfigList();
			Fields.Set(configs, "_list", new[] { config });
			UsualPowerupGenerator generator = RaceStage.Child<UsualPowerupGenerator>(manager.worldBuilder.transform, "Powerups", 1);
			Fields.Set(generator, "_configsList", configs);
			Fields.Set(generator, "_firstMomentRange", new FloatRange(5f, 5f));

			EdgeCollider2D ground = RacePickupPlacementTests.Surface<EdgeCollider2D>(SurfaceType.Ground, new Vector3(0f, -1f, 0f), 30f);
			ground.points = new[] { new Vector2(0f, 0f), new Vector2(10f, 0f) };
			RacePickupPlacementTests.Surface<BoxCollider2D>(SurfaceType.Bridge, new Vector3(5f, 4f, 0f), 0f).size = new Vector2(3f, 0.5f);
			CircleCollider2D trigger = new GameObject("Trigger").AddComponent<CircleCollider2D>();
			trigger.isTrigger = true;
			trigger.transform.position = new Vector3(5f, 6f, 0f);
			EngineLoop.Step(RaceStage.kDeltaTime);

			generator.Init();
			generator.Tick(6.9f);
			Assert.Null(generator.GetComponentInChildren<RainyPowerup>());
			generator.Tick(7f);

			RainyPowerup spawned = generator.GetComponentInChildren<RainyPowerup>();
			float y = -1f + 5f * Mathf.Tan(30f * Mathf.Deg2Rad) + 0.5f;
			Assert.Equal(5f, spawned.transform.position.x, 3);
			Assert.Equal(y, spawned.transform.position.y, 3);
		}
	}
}
