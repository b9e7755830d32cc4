// Boss races: what the bosses find by casting rays down: the Night Forest's Chuchunya, in the start's NFB, meeting the ground,
// the hills and the jumps.
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossChuchunyaTests : SaveFolderTest
	{
		// Chuchunya appears off the camera's left edge on the ground the ray meets (the start's NFB laid with planks). A
		// hill spawned under it (its boss trigger on) sends it back until the hill is gone; a jump trigger under it throws it
		// up once per ground contact. (The start's NFB lays neither hills nor jump triggers: the test builds the two.)
		[Fact]
		public void ChuchunyaAppearsOnTheGroundRetreatsOverHillsAndJumpsOncePerGroundContact()
		{
			BossScenes.BootIntoSlot();
			SaveManager.I.activeSlot.sessionBiomeData.nf.boss.intro = false;
			NFB_Manager manager = BossScenes.Load<NFB_Manager>(SceneName.NFB);
			// The race's run stopped: its generators stay off.
			manager.StopAllCoroutines();
			ChuchunyaController boss = (ChuchunyaController)Fields.Get(manager, "_chuchunya");
			Rigidbody2D body = (Rigidbody2D)Fields.Get(boss, "_body");
			List<ChuchunyaController.State> states = new List<ChuchunyaController.State>();
			boss.onStateChanged += (from, to) => states.Add(to);

			// Out of the intro, it runs 5 s after the race's start.
			float left = 0f;
			Assert.True(EngineLoop.RunUntil(() =>
			{
				left = manager.camera.anchors[WunderCamera.Anchor.Left].x;
				return states.Contains(ChuchunyaController.State.Normal);
			}, BossScenes.kDeltaTime, 400));
			Vector2 ground = new Vector2(left - 0.32f, 0f);
			Assert.True(manager.worldBuilder.surfacePathGenerator.SampleDeep(ref ground, true));
			Assert.Equal(ground.x, boss.transform.position.x, 3);
			Assert.Equal(ground.y + 0.5f + 0.01f, boss.transform.position.y, 2);

			// An NFB hill as its prefab holds it: its boss trigger's collider tagged for the boss, on the raycast-only layer.
			NFB_HillObstacle hillPrefab = RaceStage.Prefab<NFB_HillObstacle>("Hill", 2);
			Fields.Set(Fields.Get(hillPrefab, "_bossTrigger"), "_trigger", BossChuchunyaTests.Trigger("Chuchunya_Hill", hillPrefab.transform));
			Fields.Set(hillPrefab.segmentGenerator, "_path", new[] { new BezierCurve { p1 = new Vector2(1f, 1f), p2 = new Vector2(2f, 0f) } });
			ComponentPool<BaseObstacle> hills = new ComponentPool<BaseObstacle>(1, hillPrefab, new GameObject("Obstacles").transform);
			int count = states.Count;
			BaseObstacle hill = hills.Pop();
			hill.OnSpawn(new Vector2(boss.transform.position.x, boss.transform.position.y - 1f));
			EngineLoop.Step(BossScenes.kDeltaTime);
			Assert.Equal(ChuchunyaController.State.Retreat, states[count]);
			hill.Recycle();
			EngineLoop.Step(BossScenes.kDeltaTime);
			Assert.Equal(ChuchunyaController.State.Normal, states[states.Count - 1]);

			// Jumps only while its ground reporter touches a plank, once until it touches one again: over the jump trigger it
			// jumps, falls back (no jump in the air) and jumps again once landed.
			BoxCollider2D jump = BossChuchunyaTests.Trigger("Chuchunya_Jump", null);
			jump.transform.position = boss.transform.position - new Vector3(0f, 1f, 0f);
			SurfaceContactReporter reporter = (SurfaceContactReporter)Fields.Get(boss, "_surfaceReporter");
			Assert.NotEmpty(reporter.surfaces);
			jump.enabled = true;
			EngineLoop.Step(BossScenes.kDeltaTime);
			Assert.Equal(2.5f, body.velocity.y);
			Assert.True(EngineLoop.RunUntil(() => body.velocity.y < 0f, BossScenes.kDeltaTime, 120));
			Assert.Empty(reporter.surfaces);
			Assert.True(EngineLoop.RunUntil(() => body.velocity.y == 2.5f, BossScenes.kDeltaTime, 120));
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
