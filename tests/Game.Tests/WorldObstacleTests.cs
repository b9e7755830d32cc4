// The race's scenery obstacles (lianas, piranhas) as the start's Swamp race's obstacle generator pools them, met by its
// vehicle, and the gangway fence and cavern chambers over a start's race track. The contacts are sent as the engine sends
// them (the obstacle lies ahead of the driving car, which would meet it only later).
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
	public class WorldObstacleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		/// <summary>SWR's race, nothing laid on it, and its pooled T spawned ahead of the car; the vehicle's body trigger.</summary>
		private static T Swamp<T>(out ComponentPool<BaseObstacle> pool, out Collider2D body) where T : BaseObstacle
		{
			pool = RaceObstacleKindTests.Pool<T>(BiomeName.Swamp, SceneName.SWR);
			body = RaceObstacleKindTests.Body();
			return RaceObstacleKindTests.Spawn<T>(pool);
		}

		// The vines take a vehicle's speed and jump while it is inside and give them back as it leaves; one that stops inside
		// is lifted and, after the fail delay, meets the damager (spent on the hit). An invulnerable vehicle finds the vines open.
		[Fact]
		public void LianasHoldTheVehicleWhileInsideAndLiftAndHitOneThatStops()
		{
			BaseObstacle spawned = Swamp<LianasObstacle>(out _, out Collider2D body);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Assert.False(((LianasDamager)Fields.Get(spawned, "_damager")).state);

			vehicle.bodyRigidbody.velocity = new Vector2(2f, 0f);
			float jumpFactor = vehicle.jumpFactor;
			RaceStage.Send(spawned, "OnTriggerEnter2D", body);
			RaceObstacleKindTests.Run(90);
			Assert.Equal(0f, vehicle.targetSpeedFactor);
			Assert.Equal(0f, vehicle.jumpFactor);
			Assert.False(vehicle.condition.isFlyable);

			RaceStage.Send(spawned, "OnTriggerExit2D", body);
			Assert.Equal(jumpFactor, vehicle.jumpFactor);
			Assert.True(vehicle.condition.isFlyable);
			RaceObstacleKindTests.Run(90);
			Assert.Equal(1f, vehicle.targetSpeedFactor);

			// Stopped inside: lifted (no control, no riding) after the pull delay, the damager armed after the fail delay.
			RaceStage.Send(spawned, "OnTriggerEnter2D", body);
			vehicle.bodyRigidbody.velocity = Vector2.zero;
			LianasDamager spawnedDamager = (LianasDamager)Fields.Get(spawned, "_damager");
			EngineLoop.RunUntil(() => spawnedDamager.state, kDeltaTime, 120);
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
			BaseObstacle spawned = Swamp<PiranhasObstacle>(out ComponentPool<BaseObstacle> pool, out Collider2D body);
			PiranhasDamager damager = (PiranhasDamager)Fields.Get(spawned, "_damager");
			PiranhasVehicleTrigger trigger = (PiranhasVehicleTrigger)Fields.Get(spawned, "_trigger");
			Assert.True(damager.state && trigger.state);

			// A collider that is not the car's body (SWR's log box's) leaves the trigger armed.
			RaceStage.Send(trigger, "OnTriggerEnter2D", RaceObstacleKindTests.Spawn<RandomBoxObstacle>(RaceObstacleKindTests.Pool<RandomBoxObstacle>()).GetComponent<Collider2D>());
			Assert.True(trigger.state);
			RaceStage.Send(trigger, "OnTriggerEnter2D", body);
			RaceStage.Send(damager, "OnTriggerEnter2D", body);
			Assert.False(trigger.state);
			Assert.False(damager.state);

			spawned.Recycle();
			Assert.Same(spawned, pool.Pop());
			spawned.OnSpawn(new Vector2(RaceObstacleKindTests.kAhead + 20f, 0f));
			Assert.True(damager.state && trigger.state);
		}

		// A spawned fence sets its stakes on the track only as the world moment (the camera's, following the driving car)
		// passes them, a lath joining every second stake to the one two back; pushed to the pool it gives back every stake and
		// lath, and its next spawn starts anew.
		[Fact]
		public void AGangwayFenceRisesAsTheMomentReachesItAndClearsWhenPushed()
		{
			// KCR's race, nothing laid on it (so that no obstacle stops the car and the moment with it).
			RaceObstacleKindTests.Pool<RandomBoxObstacle>(BiomeName.KeleCity, SceneName.KCR);
			WorldBuilder builder = BaseRaceManager.I.worldBuilder;
			// No start's table lays a gangway fence: its prefab as its asset holds it.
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
			spawned.OnSpawn(new Vector3(builder.moment + 2f, 0f, 0f), builder.surfacePathGenerator);
			RaceObstacleKindTests.Run(2);
			Assert.Empty(Shown<GangwayFenceStake>(spawned));

			// Part of the way: the stakes the moment is one past stand (2.98 / 31 apart), on the track or dug into it; laths at
			// stakes 2, 4, ...
			Assert.True(EngineLoop.RunUntil(() => Shown<GangwayFenceStake>(spawned).Length > 10, kDeltaTime, 600));
			GangwayFenceStake[] stakes = Shown<GangwayFenceStake>(spawned);
			Assert.InRange(stakes.Length, 11, 30);
			Assert.All(stakes, stake => Assert.True(stake.point.x <= builder.moment - 1f));
			Assert.Equal((stakes.Length - 1) / 2, Shown<GangwayFenceLath>(spawned).Length);
			foreach (GangwayFenceStake stake in stakes)
			{
				Vector2 ground = new Vector2(stake.point.x, 0f);
				builder.surfacePathGenerator.SampleDeep(ref ground, true);
				Assert.InRange(stake.point.y, ground.y - 0.4f, ground.y);
			}
			Assert.True(EngineLoop.RunUntil(() => Shown<GangwayFenceStake>(spawned).Length == 31, kDeltaTime, 600));
			RaceObstacleKindTests.Run(2);
			Assert.Equal(15, Shown<GangwayFenceLath>(spawned).Length);

			spawned.Recycle();
			Assert.Empty(Shown<GangwayFenceStake>(spawned));
			Assert.Empty(Shown<GangwayFenceLath>(spawned));
			Assert.Same(spawned, pool.Pop());
			spawned.OnSpawn(new Vector3(builder.moment + 20f, 0f, 0f), builder.surfacePathGenerator);
			RaceObstacleKindTests.Run(2);
			Assert.Empty(Shown<GangwayFenceStake>(spawned));
		}

		// The scene's cavern manager gives each parallax layer its pools of holes; a chamber spawned on the track takes one hole
		// from each layer, sized on its own scale, and gives them back when pushed to its pool.
		[Fact]
		public void ACavernChamberTakesAHoleOnEachLayerAndGivesThemBack()
		{
			// KCR's race, nothing laid on it (so that no obstacle stops the car and the moment with it).
			RaceObstacleKindTests.Pool<RandomBoxObstacle>(BiomeName.KeleCity, SceneName.KCR);
			BaseRaceManager manager = BaseRaceManager.I;
			WorldBuilder builder = manager.worldBuilder;
			// No start's race has caverns: the cavern manager, its layers and prefabs as the scene and assets hold them.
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
			EngineLoop.Step(kDeltaTime);
			ComponentPool<BaseEnvironmentSurfaceSlice> pool = new ComponentPool<BaseEnvironmentSurfaceSlice>(1, RaceStage.Prefab<CavernChamber>("Chamber"), new GameObject("Chambers").transform);

			BaseEnvironmentSurfaceSlice chamber = pool.Pop();
			chamber.OnSpawn(new Vector2(builder.moment + 20f, 0f));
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
