// The race's scenery obstacles (lianas, piranhas) as the obstacle generator's pool hands them out, met by the loaded race vehicle,
// and the gangway fence and cavern chambers as the environment generators' pools hand them out over the race track.
using System;
using System.Linq;
using Caverns;
using GangwayFenceInternal;
using LianasInternal;
using PiranhasInternal;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	[Collection("Engine")]
	public class WorldObstacleTests : SaveFolderTest, IDisposable
	{
		public WorldObstacleTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		/// <summary>The race scene with its vehicle loaded; the vehicle's body trigger as its prefab holds it (tagged, with a collider).</summary>
		private static Collider2D RaceBody(out BaseVehicleController vehicle)
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			vehicle = RaceVehicleTests.Loader(manager).Load();
			manager.worldBuilder.Init();
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			body.tag = CompareTagConsts.kVehicleBody;
			return body.gameObject.AddComponent<BoxCollider2D>();
		}

		// The vines take a vehicle's speed and jump while it is inside and give them back as it leaves; one that stops inside
		// is lifted and, after the fail delay, meets the damager (spent on the hit). An invulnerable vehicle finds the vines open.
		[Fact]
		public void LianasHoldTheVehicleWhileInsideAndLiftAndHitOneThatStops()
		{
			Collider2D body = RaceBody(out BaseVehicleController vehicle);
			GameObject prefab = EngineLoop.CreatePrefab("Lianas");
			LianasObstacle lianas = prefab.AddComponent<LianasObstacle>();
			Collider2D trigger = prefab.AddComponent<BoxCollider2D>();
			Fields.Set(lianas, "_triggerCollider", trigger);
			RectTransform flowers = new GameObject("Flowers").AddComponent<RectTransform>();
			flowers.SetParent(prefab.transform, false);
			Fields.Set(lianas, "_flowersController", flowers.gameObject.AddComponent<LianasFlowersController>());
			RaceStage.Fill(lianas, prefab.transform, 0);
			((AreaEffector2D)Fields.Get(lianas, "_viscosity")).gameObject.AddComponent<BoxCollider2D>();
			((RecyclerSlave)Fields.Get(lianas, "_recyclerSlave")).gameObject.AddComponent<BoxCollider2D>();
			LianasDamager damager = (LianasDamager)Fields.Get(lianas, "_damager");
			Fields.Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			ComponentPool<BaseObstacle> pool = new ComponentPool<BaseObstacle>(1, lianas, new GameObject("Obstacles").transform);
			BaseObstacle spawned = pool.Pop();
			spawned.OnSpawn(new Vector2(10f, 0f));
			Assert.False(((LianasDamager)Fields.Get(spawned, "_damager")).state);

			vehicle.bodyRigidbody.velocity = new Vector2(2f, 0f);
			float jumpFactor = vehicle.jumpFactor;
			RaceStage.Send(spawned, "OnTriggerEnter2D", body);
			EngineLoop.Run(90, RaceStage.kDeltaTime);
			Assert.Equal(0f, vehicle.targetSpeedFactor);
			Assert.Equal(0f, vehicle.jumpFactor);
			Assert.False(vehicle.condition.isFlyable);

			RaceStage.Send(spawned, "OnTriggerExit2D", body);
			Assert.Equal(jumpFactor, vehicle.jumpFactor);
			Assert.True(vehicle.condition.isFlyable);
			EngineLoop.Run(90, RaceStage.kDeltaTime);
			Assert.Equal(1f, vehicle.targetSpeedFactor);

			// Stopped inside: lifted (no control, no riding) after the pull delay, the damager armed after the fail delay.
			RaceStage.Send(spawned, "OnTriggerEnter2D", body);
			// No ground holds the hand-built stage's car: it is kept from falling.
			vehicle.bodyRigidbody.gravityScale = 0f;
			vehicle.bodyRigidbody.velocity = Vector2.zero;
			LianasDamager spawnedDamager = (LianasDamager)Fields.Get(spawned, "_damager");
			EngineLoop.RunUntil(() => spawnedDamager.state, RaceStage.kDeltaTime, 120);
			Assert.True(spawnedDamager.state);
			Assert.False(vehicle.condition.isControllable);
			Assert.False(vehicle.condition.isRidable);
			RaceStage.Send(spawnedDamager, "OnTriggerEnter2D", body);
			Assert.False(spawnedDamager.state);

			// An invulnerable vehicle in the outer trigger opens the capture trigger and the viscosity.
			vehicle.isInvulnerable = true;
			LianasVehicleTrigger vehicleTrigger = (LianasVehicleTrigger)Fields.Get(spawned, "_vehicleTrigger");
			RaceStage.Send(vehicleTrigger, "OnTriggerEnter2D", body);
			RaceStage.Send(vehicleTrigger, "OnTriggerStay2D", body);
			Assert.False(((Collider2D)Fields.Get(spawned, "_triggerCollider")).enabled);
			Assert.False(((AreaEffector2D)Fields.Get(spawned, "_viscosity")).GetComponent<Collider2D>().enabled);
		}

		// Each spawn arms the piranhas: the body entering their trigger sets them running and spends the trigger, the first
		// bite spends the damager; the next spawn of the pooled obstacle arms both again.
		[Fact]
		public void PiranhasAreArmedOnEachSpawnAndSpentByTheVehicle()
		{
			Collider2D body = RaceBody(out _);
			GameObject prefab = EngineLoop.CreatePrefab("Piranhas");
			PiranhasObstacle piranhas = prefab.AddComponent<PiranhasObstacle>();
			RaceStage.Fill(piranhas, prefab.transform, 0);
			// The surface asset's slopes down into the pond and up out of it.
			PiranhasSurfaceGenerator surface = (PiranhasSurfaceGenerator)Fields.Get(piranhas, "_segmentGenerator");
			Fields.Set(Fields.Get(surface, "_topSegment"), "_path", new[] { new BezierCurve { p0 = Vector2.zero, p1 = new Vector2(0.5f, -0.25f), p2 = new Vector2(1f, -0.5f) } });
			Fields.Set(Fields.Get(surface, "_bottomSegment"), "_path", new[] { new BezierCurve { p0 = new Vector2(0f, -0.5f), p1 = new Vector2(0.5f, -0.25f), p2 = new Vector2(1f, 0f) } });
			((RecyclerSlave)Fields.Get(piranhas, "_recyclerSlave")).gameObject.AddComponent<BoxCollider2D>();
			foreach (Component part in new[] { (Component)Fields.Get(piranhas, "_damager"), (Component)Fields.Get(piranhas, "_trigger") })
			{
				Fields.Set(part, part is PiranhasDamager ? "_collider" : "_trigger", part.gameObject.AddComponent<BoxCollider2D>());
			}
			ComponentPool<BaseObstacle> pool = new ComponentPool<BaseObstacle>(1, piranhas, new GameObject("Obstacles").transform);
			BaseObstacle spawned = pool.Pop();
			PiranhasDamager damager = (PiranhasDamager)Fields.Get(spawned, "_damager");
			PiranhasVehicleTrigger trigger = (PiranhasVehicleTrigger)Fields.Get(spawned, "_trigger");
			spawned.OnSpawn(new Vector2(10f, 0f));
			Assert.True(damager.state && trigger.state);

			RaceStage.Send(trigger, "OnTriggerEnter2D", new GameObject("Stone").AddComponent<BoxCollider2D>());
			Assert.True(trigger.state);
			RaceStage.Send(trigger, "OnTriggerEnter2D", body);
			RaceStage.Send(damager, "OnTriggerEnter2D", body);
			Assert.False(trigger.state);
			Assert.False(damager.state);

			spawned.Recycle();
			Assert.Same(spawned, pool.Pop());
			spawned.OnSpawn(new Vector2(30f, 0f));
			Assert.True(damager.state && trigger.state);
		}

		// A spawned fence sets its stakes on the track only as the world moment passes them, a lath joining every second
		// stake to the one two back; pushed to the pool it gives back every stake and lath, and its next spawn starts anew.
		[Fact]
		public void AGangwayFenceRisesAsTheMomentReachesItAndClearsWhenPushed()
		{
			KCR_Manager manager = RaceStage.Scene();
			WorldBuilder builder = manager.worldBuilder;
			builder.Init();
			GameObject prefab = EngineLoop.CreatePrefab("GangwayFence");
			GangwayFenceProxy fence = prefab.AddComponent<GangwayFenceProxy>();
			GangwayFencePreset preset = ScriptableObject.CreateInstance<GangwayFencePreset>();
			// One length, its 31 stakes just within the pool sized from the range (the pool does not grow).
			Fields.Set(preset, "_lengthRange", new FloatRange(2.98f, 2.98f));
			Fields.Set(preset, "_stakePrefab", RaceStage.Prefab<GangwayFenceStake>("Stake"));
			Fields.Set(preset, "_lathPrefab", RaceStage.Prefab<GangwayFenceLath>("Lath"));
			RaceStage.Fill(preset, prefab.transform, 1);
			Fields.Set(fence, "_preset", preset);
			RaceStage.Fill(fence, prefab.transform, 0);
			((RecyclerSlave)Fields.Get(fence, "_recyclerSlave")).gameObject.AddComponent<BoxCollider2D>();
			ComponentPool<EnvironmentItem> pool = new ComponentPool<EnvironmentItem>(1, fence, new GameObject("Environment").transform);

			EnvironmentItem spawned = pool.Pop();
			spawned.OnSpawn(new Vector3(10f, 0f, 0f), builder.surfacePathGenerator);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			Assert.Empty(Shown<GangwayFenceStake>(spawned));

			// Moment 12: the stakes up to x 11 stand (2.98 / 31 apart), on the track or dug into it; laths at stakes 2, 4, ... 10.
			manager.camera.transform.position = new Vector3(10f, 0f, 0f);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			GangwayFenceStake[] stakes = Shown<GangwayFenceStake>(spawned);
			Assert.Equal(11, stakes.Length);
			Assert.Equal(5, Shown<GangwayFenceLath>(spawned).Length);
			foreach (GangwayFenceStake stake in stakes)
			{
				Vector2 ground = new Vector2(stake.point.x, 0f);
				builder.surfacePathGenerator.SampleDeep(ref ground, true);
				Assert.InRange(stake.point.y, ground.y - 0.4f, ground.y);
			}
			manager.camera.transform.position = new Vector3(20f, 0f, 0f);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			Assert.Equal(31, Shown<GangwayFenceStake>(spawned).Length);
			Assert.Equal(15, Shown<GangwayFenceLath>(spawned).Length);

			spawned.Recycle();
			Assert.Empty(Shown<GangwayFenceStake>(spawned));
			Assert.Empty(Shown<GangwayFenceLath>(spawned));
			Assert.Same(spawned, pool.Pop());
			spawned.OnSpawn(new Vector3(30f, 0f, 0f), builder.surfacePathGenerator);
			EngineLoop.Run(2, RaceStage.kDeltaTime);
			Assert.Empty(Shown<GangwayFenceStake>(spawned));
		}

		// The scene's cavern manager gives each parallax layer its pools of holes; a chamber spawned on the track takes one hole
		// from each layer, sized on its own scale, and gives them back when pushed to its pool.
		[Fact]
		public void ACavernChamberTakesAHoleOnEachLayerAndGivesThemBack()
		{
			KCR_Manager manager = RaceStage.Scene();
			WorldBuilder builder = manager.worldBuilder;
			builder.Init();
			WunderCameraExtra.WunderCameraParallax parallax = manager.camera.gameObject.AddComponent<WunderCameraExtra.WunderCameraParallax>();
			manager.camera.AddSubordinate(parallax);
			GameObject prefab = EngineLoop.CreatePrefab("Hole");
			prefab.AddComponent<MeshFilter>();
			prefab.AddComponent<MeshRenderer>();
			prefab.AddComponent<CavernHole>();
			LayerArray layers = new LayerArray();
			Layer[] list = new Layer[2];
			Transform[] layerRoots = new Transform[2];
			for (int i = 0; i < list.Length; i++)
			{
				WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer = new GameObject("Layer" + i).AddComponent<WunderCameraExtra.WunderCameraParallaxLayer>();
				parallaxLayer.factor = new Vector2(1f - 0.5f * i, 1f);
				parallax.Add(parallaxLayer);
				layerRoots[i] = parallaxLayer.transform;
				list[i] = new Layer();
				Fields.Set(list[i], "_parallaxLayer", parallaxLayer);
				Fields.Set(list[i], "_holePrefabs", new[] { prefab.GetComponent<CavernHole>() });
				Fields.Set(list[i], "_splitPrefabs", new[] { RaceStage.Prefab<CavernSplit>("Split") });
			}
			Fields.Set(layers, "_list", list);
			GameObject cavernObject = new GameObject("CavernManager");
			cavernObject.SetActive(false);
			CavernManager caverns = cavernObject.AddComponent<CavernManager>();
			Fields.Set(caverns, "_masterPathGenerator", builder.surfacePathGenerator);
			Fields.Set(caverns, "_preset", ScriptableObject.CreateInstance<CavernsPreset>());
			Fields.Set(caverns, "_layers", layers);
			cavernObject.SetActive(true);
			EngineLoop.Step(RaceStage.kDeltaTime);
			ComponentPool<BaseEnvironmentSurfaceSlice> pool = new ComponentPool<BaseEnvironmentSurfaceSlice>(1, RaceStage.Prefab<CavernChamber>("Chamber"), new GameObject("Chambers").transform);

			BaseEnvironmentSurfaceSlice chamber = pool.Pop();
			chamber.OnSpawn(new Vector2(20f, 0f));
			Assert.InRange(chamber.offset, 1.8f, 2.2f);
			foreach (Transform root in layerRoots)
			{
				CavernHole hole = Assert.Single(Shown<CavernHole>(root));
				Assert.NotEqual(Vector3.one, hole.transform.localScale);
			}

			chamber.PushToPool();
			Assert.All(layerRoots, root => Assert.Empty(Shown<CavernHole>(root)));
		}

		/// <summary>The fence's parts out of their pools.</summary>
		private static T[] Shown<T>(Component fence) where T : Component
		{
			return fence.GetComponentsInChildren<T>(true).Where(part => part.gameObject.activeSelf).ToArray();
		}
	}
}
