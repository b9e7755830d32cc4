// Boss races: what the bosses find by casting rays down: the Night Forest's Chuchunya meeting the ground, the hills and the jumps.
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossChuchunyaTests : SaveFolderTest, IDisposable
	{
		public BossChuchunyaTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// Chuchunya appears off the camera's left edge on the ground the ray meets. A hill spawned under it (its boss
		// trigger on) sends it back until the hill is gone; a jump trigger under it throws it up once per ground contact.
		[Fact]
		public void ChuchunyaAppearsOnTheGroundRetreatsOverHillsAndJumpsOncePerGroundContact()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			Fields.Set(manager, "_vehicle", vehicle);
			EdgeCollider2D ground = RacePickupPlacementTests.Surface<EdgeCollider2D>(SurfaceType.Ground, new Vector3(0f, -1f, 0f), 0f);
			ground.points = new[] { new Vector2(-50f, 0f), new Vector2(50f, 0f) };
			// An NFB hill as its prefab holds it: its boss trigger's collider tagged for the boss, on the raycast-only layer.
			NFB_HillObstacle hillPrefab = RaceStage.Prefab<NFB_HillObstacle>("Hill", 2);
			Fields.Set(Fields.Get(hillPrefab, "_bossTrigger"), "_trigger", BossChuchunyaTests.Trigger("Chuchunya_Hill", hillPrefab.transform));
			Fields.Set(hillPrefab.segmentGenerator, "_path", new[] { new BezierCurve { p1 = new Vector2(1f, 1f), p2 = new Vector2(2f, 0f) } });
			ComponentPool<BaseObstacle> hills = new ComponentPool<BaseObstacle>(1, hillPrefab, new GameObject("Obstacles").transform);
			BoxCollider2D jump = BossChuchunyaTests.Trigger("Chuchunya_Jump", null);
			// Chuchunya as the NFB scene holds it, its triggers awake before it takes them.
			GameObject root = new GameObject("Chuchunya");
			root.SetActive(false);
			ChuchunyaController boss = root.AddComponent<ChuchunyaController>();
			Fields.Set(boss, "_visionTrigger", RaceStage.Child<ChuchunyaVisionTrigger>(root.transform, "Vision"));
			Fields.Set(boss, "_vehicleTrigger", RaceStage.Child<ChuchunyaVehicleTrigger>(root.transform, "VehicleTrigger"));
			// Its body and collider on its root (filled first: no spare moving body is left under it to share its jumps' mass).
			Rigidbody2D body = root.AddComponent<Rigidbody2D>();
			Fields.Set(boss, "_body", body);
			Fields.Set(boss, "_collider", root.AddComponent<CircleCollider2D>());
			RaceStage.Fill(boss, root.transform, 1);
			root.SetActive(true);
			List<ChuchunyaController.State> states = new List<ChuchunyaController.State>();
			boss.onStateChanged += (from, to) => states.Add(to);

			// As NFB_Manager's start does, out of the intro; it runs 5 s after its start.
			boss.Init(vehicle, false);
			Assert.True(EngineLoop.RunUntil(() => states.Contains(ChuchunyaController.State.Normal), RaceStage.kDeltaTime, 400));
			Assert.Equal(manager.camera.anchors[WunderCamera.Anchor.Left].x - 0.32f, boss.transform.position.x, 3);
			Assert.Equal(-1f + 0.5f + 0.01f, boss.transform.position.y, 3);

			int count = states.Count;
			BaseObstacle hill = hills.Pop();
			hill.OnSpawn(new Vector2(boss.transform.position.x, -1f));
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(ChuchunyaController.State.Retreat, states[count]);
			hill.Recycle();
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(ChuchunyaController.State.Normal, states[states.Count - 1]);

			// Jumps only after touching the ground (the contact the engine reports), once until it touches it again.
			Component reporter = (Component)Fields.Get(boss, "_surfaceReporter");
			jump.enabled = true;
			RaceStage.Send(reporter, "OnTriggerEnter2D", ground);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(2.5f, body.velocity.y);
			body.velocity = new Vector2(body.velocity.x, -1f);
			EngineLoop.Step(RaceStage.kDeltaTime);
			// Still falling (gravity only added to it): no second jump.
			Assert.True(body.velocity.y <= -1f);
			RaceStage.Send(reporter, "OnTriggerExit2D", ground);
			RaceStage.Send(reporter, "OnTriggerEnter2D", ground);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(2.5f, body.velocity.y);
		}

		// A trigger of the road the boss raycasts for, on the raycast-only layer, 100 units wide; off at first.
		private static BoxCollider2D Trigger(string tag, Transform parent)
		{
			GameObject gameObject = new GameObject(tag) { tag = tag, layer = SmartTagsAndLayers.Layers.RaycastOnly.Get };
			gameObject.transform.SetParent(parent, false);
			BoxCollider2D trigger = gameObject.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			trigger.size = new Vector2(100f, 2f);
			trigger.enabled = false;
			return trigger;
		}
	}
}
