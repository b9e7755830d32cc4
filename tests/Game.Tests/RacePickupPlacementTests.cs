// Race pick-up placement tests: the start's race's pick-up generator casts down at its moment and sets the pick-up on the
// first surface it accepts; the surfaces over the track are colliders tagged and layered as the scene's are.
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePickupPlacementTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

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

		// The rain drum's moment comes (KCR's generator's next): the ray from above passes a bridge's deck (not a surface a
		// pick-up takes) and a trigger on another layer over the track, and sets the rain drum on the track's ground below,
		// half a unit up.
		[Fact]
		public void TheRainPickupIsSetOnTheGroundTheRayMeets()
		{
			// KCR's race, nothing laid on it (a lava lake or a cave where the drum comes would hold no ground the ray takes).
			RaceObstacleKindTests.Pool<RandomBoxObstacle>(BiomeName.KeleCity, SceneName.KCR);
			WorldBuilder builder = BaseRaceManager.I.worldBuilder;
			Component generator = (Component)builder.powerupGenerator;
			float x = (float)Fields.Get(generator, "_nextMoment");
			// No start's race lays a bridge deck or a trigger over its ground: the two the ray passes, as scenes hold them.
			RacePickupPlacementTests.Surface<BoxCollider2D>(SurfaceType.Bridge, new Vector3(x, 20f, 0f), 0f).size = new Vector2(3f, 0.5f);
			CircleCollider2D trigger = new GameObject("Trigger").AddComponent<CircleCollider2D>();
			trigger.isTrigger = true;
			trigger.transform.position = new Vector3(x, 22f, 0f);

			// The drum already laid goes back to its pool before the car takes it (the rain it begins holds the next drum back).
			foreach (RainyPowerup laid in generator.GetComponentsInChildren<RainyPowerup>())
			{
				laid.Recycle();
			}
			Func<RainyPowerup> drum = () => generator.GetComponentsInChildren<RainyPowerup>().FirstOrDefault(d => Math.Abs(d.transform.position.x - x) < 1f);
			Assert.Null(drum());
			Assert.True(EngineLoop.RunUntil(() => drum() != null, kDeltaTime, 60 * 10));

			// At the frame's moment, the first past the generator's.
			Vector3 position = drum().transform.position;
			Assert.InRange(position.x, x, x + 0.1f);
			Vector2 ground = new Vector2(position.x, 0f);
			builder.surfacePathGenerator.SampleDeep(ref ground, true);
			Assert.Equal(ground.y + 0.5f, position.y, 2);
		}
	}
}
