// The rules of the moving obstacle kinds, as the start's races' obstacle generators pool them: the falling tree, the bridge
// that falls under the vehicle, the stalactites, the hedgehogs, the rolling stones, the desert beetle and the big goat;
// each drives the race vehicle's damage handler and the obstacle's pass state. The contacts are sent as the engine sends
// them (the obstacle lies ahead of the driving car, which would meet it only later, and only with its body).
using System;
using System.Linq;
using DALRITRO.Utilities;
using Obstacles;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceObstacleRuleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const float kAhead = RaceObstacleKindTests.kAhead;
		private BaseVehicleController vehicle;
		private BodyTriggerController body;
		/// <summary>The vehicle body's trigger collider (tagged VehicleBody).</summary>
		private Collider2D bodyCollider;

		/// <summary>The start's race in the biome, nothing laid on it; the pool of its own T; its vehicle and body.</summary>
		private ComponentPool<BaseObstacle> Race<T>(BiomeName biome, SceneName scene) where T : BaseObstacle
		{
			ComponentPool<BaseObstacle> pool = RaceObstacleKindTests.Pool<T>(biome, scene);
			this.vehicle = BaseRaceManager.I.vehicle;
			this.body = (BodyTriggerController)Fields.Get(this.vehicle, "_bodyTrigger");
			this.bodyCollider = this.body.GetComponent<Collider2D>();
			return pool;
		}

		private static void Run(int frames)
		{
			RaceObstacleKindTests.Run(frames);
		}

		private static T Spawn<T>(ComponentPool<BaseObstacle> pool) where T : BaseObstacle
		{
			return RaceObstacleKindTests.Spawn<T>(pool);
		}

		/// <summary>A damager touching the vehicle body: the body's trigger reports it to the damage handler, the damager hears the body.</summary>
		private void Hit(Component damager)
		{
			RaceStage.Send(this.body, "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
			RaceStage.Send(damager, "OnTriggerEnter2D", this.bodyCollider);
		}

		// The vehicle body entering NFR's tree's trigger makes it fall once (its damager armed, rotated from the preset's start
		// to its end angle); the falling tree hits the body once: a damage point, the pass failed. Respawned, the tree stands
		// harmless again.
		[Fact]
		public void ATreeFallsOnceOnTheVehicleAndHitsItOnce()
		{
			ComponentPool<BaseObstacle> pool = this.Race<TreefallObstacle>(BiomeName.NightForest, SceneName.NFR);
			TreefallObstacle tree = Spawn<TreefallObstacle>(pool);
			Obstacles.TreefallInternal.TreefallDamager damager = (Obstacles.TreefallInternal.TreefallDamager)Fields.Get(tree, "_damager");
			Collider2D hitter = damager.GetComponent<Collider2D>();
			Collider2D trigger = (Collider2D)Fields.Get(tree, "_trigger");
			Assert.False(hitter.enabled);
			Assert.InRange(damager.transform.eulerAngles.z, 335f, 345f);

			RaceStage.Send(tree, "OnTriggerEnter2D", this.bodyCollider);
			Assert.True(hitter.enabled);
			Assert.True(EngineLoop.RunUntil(() => damager.transform.eulerAngles.z is > 262f and < 274f, kDeltaTime, 120));
			this.Hit(damager);
			Assert.Equal(1, this.vehicle.damage);
			Assert.False(hitter.enabled);
			Assert.Equal(UsualObstaclePassState.Failure, tree.passState);
			// The latch: the tree falls once per spawn.
			RaceStage.Send(tree, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(hitter.enabled);

			tree.Recycle();
			Assert.Same(tree, Spawn<TreefallObstacle>(pool));
			Assert.False(hitter.enabled);
			Assert.True(trigger.enabled);
			Assert.InRange(damager.transform.eulerAngles.z, 335f, 345f);
			Assert.Equal(UsualObstaclePassState.Success, tree.passState);
		}

		// RMR's bridge hangs its bars. The vehicle body entering its fall zone turns the zone off and, unless the vehicle is
		// invulnerable, the bars fall one by one (a body made dynamic each bar delay); 2 s after the last one the bars go back
		// to their pool. Respawned, the bridge hangs whole again.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ABridgeFallsBarByBarUnderAVulnerableVehicle(bool invulnerable)
		{
			ComponentPool<BaseObstacle> pool = this.Race<BridgeObstacle>(BiomeName.RockyMountains, SceneName.RMR);
			BridgeObstacle bridge = Spawn<BridgeObstacle>(pool);
			Obstacles.BridgeInternal.BridgeBar[] bars = ((System.Collections.Generic.List<Obstacles.BridgeInternal.BridgeBar>)Fields.Get(bridge, "_bars")).ToArray();
			Func<int> fallen = () => bars.Count(bar => bar.surfaceBody.bodyType == RigidbodyType2D.Dynamic);
			Obstacles.BridgeInternal.BridgeVehicleTrigger trigger = (Obstacles.BridgeInternal.BridgeVehicleTrigger)Fields.Get(bridge, "_vehicleTrigger");
			int count = bars.Length;
			Assert.True(count > 2, "bars " + count);
			Assert.Equal(0, fallen());
			Assert.True(trigger.state);

			this.vehicle.isInvulnerable = invulnerable;
			RaceStage.Send(trigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(trigger.state);
			Assert.Equal(invulnerable ? 0 : 1, fallen());
			if (!invulnerable)
			{
				Assert.True(EngineLoop.RunUntil(() => fallen() == 2, kDeltaTime, 60));
				Assert.True(EngineLoop.RunUntil(() => fallen() == count, kDeltaTime, 60 * count));
			}
			Run(100);
			Assert.Equal(count, bars.Count(bar => bar.gameObject.activeSelf));
			Assert.Equal(invulnerable, !EngineLoop.RunUntil(() => bars.All(bar => !bar.gameObject.activeSelf), kDeltaTime, 200));

			bridge.Recycle();
			Assert.Same(bridge, Spawn<BridgeObstacle>(pool));
			bars = ((System.Collections.Generic.List<Obstacles.BridgeInternal.BridgeBar>)Fields.Get(bridge, "_bars")).ToArray();
			Assert.True(bars.Length > 2 && bars.All(bar => bar.gameObject.activeSelf));
			Assert.Equal(0, fallen());
			Assert.True(trigger.state);
		}

		// GFR's row of hedgehogs runs from its spawn; the vehicle body reaching the first turns the row's trigger off and stops
		// them one per hop delay. One hedgehog hitting the body: a damage point, every hedgehog of the row disarmed, the pass
		// failed. The vehicle's crash sets them running again after the run start delay. Respawned, the row runs armed again.
		[Fact]
		public void HedgehogsStopOneByOneForTheVehicleHitItOnceAndRunAgainAfterItsCrash()
		{
			ComponentPool<BaseObstacle> pool = this.Race<HedgehogsObstacle>(BiomeName.GreenForest, SceneName.GFR);
			HedgehogsObstacle row = Spawn<HedgehogsObstacle>(pool);
			Func<Obstacles.HedgehogsInternal.HedgehogDamager[]> hedgehogs = () => ((Transform)Fields.Get(row, "_hedgehogsRoot"))
				.GetComponentsInChildren<Obstacles.HedgehogsInternal.HedgehogDamager>(true).Where(h => h.gameObject.activeSelf).OrderBy(h => h.transform.position.x).ToArray();
			Func<int> running = () => hedgehogs().Count(h => h.isRunning);
			Component trigger = (Component)Fields.Get(row, "_trigger");
			int count = hedgehogs().Length;
			Assert.True(count > 2, "hedgehogs " + count);
			Assert.Equal(count, running());

			RaceStage.Send(trigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(((Collider2D)Fields.Get(trigger, "_trigger")).enabled);
			Assert.False(hedgehogs()[0].isRunning);
			Assert.Equal(count - 1, running());
			// One more stops each hop delay (0.1 s).
			Run(7);
			Assert.Equal(count - 2, running());
			Assert.True(EngineLoop.RunUntil(() => running() == 0, kDeltaTime, 7 * count));

			this.Hit(hedgehogs()[1]);
			Assert.Equal(1, this.vehicle.damage);
			Assert.All(hedgehogs(), h => Assert.False(h.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Failure, row.passState);

			// The crash clip's event, sent as the car's animator would at the crash.
			RaceStage.Send(this.vehicle, "AnimEvent_Crash");
			Run(25);
			Assert.Equal(0, running());
			Assert.True(EngineLoop.RunUntil(() => running() == count, kDeltaTime, 60 + 7 * count));

			row.Recycle();
			Assert.Same(row, Spawn<HedgehogsObstacle>(pool));
			Assert.Equal(hedgehogs().Length, running());
			Assert.All(hedgehogs(), h => Assert.True(h.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Success, row.passState);
		}

		// RMR's row of rolling stones shakes the camera near the vehicle by the share of stones still whole: the goat in a
		// stone's trigger makes it break itself (its damager off, the shake weaker); a stone hitting the vehicle body: a damage
		// point, the row disarmed, the pass failed. The vehicle's crash turns the stones' triggers off and fades the shake out.
		[Fact]
		public void RollingStonesShakeByTheStonesLeftHitTheVehicleOnceAndCalmAfterItsCrash()
		{
			ComponentPool<BaseObstacle> pool = this.Race<RollingStonesObstacle>(BiomeName.RockyMountains, SceneName.RMR);
			// The start's preset leaves the shake's curve blank: a full shake at any distance (the stones lie 40 ahead of the car).
			RollingStonesObstaclePreset preset = (RollingStonesObstaclePreset)Fields.Get(RaceObstacleKindTests.Prefab<RollingStonesObstacle>(), "_preset");
			Fields.Set(preset, "_shakeMinDistance", 100f);
			Fields.Set(preset, "_shakeForceCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
			RollingStonesObstacle row = Spawn<RollingStonesObstacle>(pool);
			Obstacles.RollingStonesInternal.RollingStoneDamager[] stones = ((Transform)Fields.Get(row, "_stonesRoot"))
				.GetComponentsInChildren<Obstacles.RollingStonesInternal.RollingStoneDamager>(true).Where(h => h.gameObject.activeSelf).ToArray();
			Func<Obstacles.RollingStonesInternal.RollingStoneDamager, Component> trigger = s => (Component)Fields.Get(s, "_vehicleTrigger");
			WunderCameraExtra.WunderCameraShakeFloater floater = (WunderCameraExtra.WunderCameraShakeFloater)Fields.Get(row, "_floater");
			int count = stones.Length;
			Assert.InRange(count, 2, 3);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(1f, floater.factor, 3);

			// The goat pet is no part of the start's races: a collider tagged as it.
			RaceStage.Send(trigger(stones[0]), "OnTriggerEnter2D", new GameObject("Goat") { tag = "Goat" }.AddComponent<BoxCollider2D>());
			Assert.False(stones[0].GetComponent<Collider2D>().enabled);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal((count - 1f) / count, floater.factor, 3);
			Assert.Equal(UsualObstaclePassState.Success, row.passState);

			this.Hit(stones[1]);
			Assert.Equal(1, this.vehicle.damage);
			Assert.All(stones, s => Assert.False(s.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Failure, row.passState);

			RaceStage.Send(this.vehicle, "AnimEvent_Crash");
			Assert.All(stones, s => Assert.False(((Collider2D)Fields.Get(trigger(s), "_trigger")).enabled));
			Run(150);
			Assert.InRange(floater.factor, 0.1f, 0.5f);
			Run(160);
			Assert.Equal(0f, floater.factor);
		}

		// The preset picks DDR's beetle's way at each spawn. A flying one, met by the vehicle body, swaps its ground damager for
		// the flying and hero ones and rises by its fly offset; its hero damager hitting the body: a damage point, the beetle
		// bursts (body gone, damagers off), the pass failed. Respawned as a chasing one: the vehicle turns its pass trigger off,
		// its chase trigger sends it along its chase offset and, at the end, it reports its pass itself; a bumper bursts it
		// harmlessly.
		[Fact]
		public void ADesertBeetleFliesOrChasesByItsPresetAndBurstsOnAHit()
		{
			ComponentPool<BaseObstacle> pool = this.Race<DesertBeetleObstacle>(BiomeName.DustyDesert, SceneName.DDR);
			// The preset draws the way at random: its ratio set to each way in turn.
			DesertBeetleObstaclePreset preset = (DesertBeetleObstaclePreset)Fields.Get(RaceObstacleKindTests.Prefab<DesertBeetleObstacle>(), "_preset");
			Fields.Set(preset, "_chaseVsRiseRatio", 1f);
			DesertBeetleObstacle beetle = Spawn<DesertBeetleObstacle>(pool);
			Collider2D chasing = (Collider2D)Fields.Get(beetle, "_chasingDamager");
			Collider2D flying = (Collider2D)Fields.Get(beetle, "_flyingDamager");
			Collider2D hero = ((Component)Fields.Get(beetle, "_heroDamager")).GetComponent<Collider2D>();
			GameObject body = (GameObject)Fields.Get(beetle, "_body");
			Component vehicleTrigger = (Component)Fields.Get(beetle, "_vehicleTrigger");
			Assert.Equal(UsualObstacleType.FlyingBeetle, beetle.type);

			RaceStage.Send(vehicleTrigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.Equal(new[] { false, true, true }, new[] { chasing.enabled, flying.enabled, hero.enabled });
			// Risen by the fly offset (3 s), then swinging on.
			Run(190);
			Assert.InRange(beetle.transform.position.y, 0.355f, 0.4f);
			this.Hit(hero.GetComponent<DesertBeetleHeroDamager>());
			Assert.Equal(1, this.vehicle.damage);
			Assert.False(body.activeSelf);
			Assert.Equal(new[] { false, false, false }, new[] { chasing.enabled, flying.enabled, hero.enabled });
			Assert.Equal(UsualObstaclePassState.Failure, beetle.passState);

			beetle.Recycle();
			Fields.Set(preset, "_chaseVsRiseRatio", 0f);
			Assert.Same(beetle, Spawn<DesertBeetleObstacle>(pool));
			Assert.Equal(UsualObstacleType.ChasingBeetle, beetle.type);
			Assert.True(body.activeSelf && chasing.enabled);
			RaceStage.Send(vehicleTrigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(((BaseObstaclePassTrigger)Fields.Get(beetle, "_passTrigger")).state);
			System.Collections.Generic.List<IObstacle> passed = new System.Collections.Generic.List<IObstacle>();
			BaseObstaclePassInformer.onPass += passed.Add;
			try
			{
				RaceStage.Send((Component)Fields.Get(beetle, "_chaseTrigger"), "OnTriggerEnter2D", this.bodyCollider);
				Run(150);
				Assert.Empty(passed);
				Assert.True(EngineLoop.RunUntil(() => passed.Count > 0, kDeltaTime, 60));
				Assert.Equal(new IObstacle[] { beetle }, passed);
				Assert.Equal(0.36f, beetle.transform.position.y, 2);
			}
			finally
			{
				BaseObstaclePassInformer.onPass -= passed.Add;
			}
			// The bumper modificator is no part of the start's races: a collider tagged as it.
			RaceStage.Send(beetle, "OnTriggerEnter2D", new GameObject("Bumper") { tag = "Bumper" }.AddComponent<BoxCollider2D>());
			Assert.False(body.activeSelf || chasing.enabled);
			Assert.Equal(UsualObstaclePassState.Success, beetle.passState);
		}

		// The vehicle body waking STR's big goat (its animator's Awake, Jump Start and Jump Finish events sent as the clips
		// would): it jumps its jump width ahead, then runs ahead of a vehicle still behind it (then rams it from the front), or
		// rams a vehicle already past it from behind (then runs away), at speeds between the vehicle's normal (1.8) and booster
		// (3.2) speeds; the Turn clip's event starts the next phase. Its trigger hitting the body: a damage point, the trigger
		// off, the salto, the pass failed and reported. Back in the pool it stands where it was, harmless.
		[Theory]
		[InlineData(false, 1.94f, -2.5f)]
		[InlineData(true, 3.2f, -1.8f)]
		public void TheBigGoatJumpsAheadAndRunsOrRamsByWhereTheVehicleIs(bool vehiclePast, float speed, float nextSpeed)
		{
			ComponentPool<BaseObstacle> pool = this.Race<Race.Obstacles.BigGoatObstacle>(BiomeName.Steppe, SceneName.STR);
			Race.Obstacles.BigGoatObstacle goat = Spawn<Race.Obstacles.BigGoatObstacle>(pool);
			Race.Obstacles.BigGoatController controller = (Race.Obstacles.BigGoatController)Fields.Get(goat, "_movableController");
			// The preset draws the normal or the delayed attack and its run's length at random: the normal one, its run 1 s.
			BigGoatObstaclePreset preset = (BigGoatObstaclePreset)Fields.Get(controller, "_preset");
			Fields.Set(preset, "_normalVsDelayedRatio", 0f);
			object attack = Fields.Get(preset, "_normalAttack");
			Fields.Set(attack, "runAheadDurationRange", new FloatRange(1f, 1f));
			Fields.Set(attack, "ramBackDuration", 1f);
			Fields.Set(attack, "runAwaySpeed", 0f);
			Fields.Set(preset, "_normalAttack", attack);
			RaceStage.Enable(preset);
			// The clips' events come when the test sends them (the start's animator would play them on its own).
			((Animator)Fields.Get(controller, "_animator")).enabled = false;
			Rigidbody2D goatBody = (Rigidbody2D)Fields.Get(controller, "_body");
			Component trigger = (Component)Fields.Get(controller, "_vehicleTrigger");
			Assert.False(trigger.GetComponent<Collider2D>().enabled);

			RaceStage.Send((Component)Fields.Get(goat, "_trigger"), "OnTriggerEnter2D", this.bodyCollider);
			RaceStage.Send(controller, "AnimEvent_Awake");
			RaceStage.Send(controller, "AnimEvent_JumpStart");
			Run(70);
			Assert.Equal(kAhead + 2f, controller.transform.position.x, 3);
			this.vehicle.transform.position = new Vector3(vehiclePast ? kAhead + 60f : 0f, 0f, 0f);
			RaceStage.Send(controller, "AnimEvent_JumpFinish");
			Assert.True(trigger.GetComponent<Collider2D>().enabled);
			EngineLoop.Step(kDeltaTime);
			Assert.True(goatBody.simulated);
			Assert.Equal(speed, goatBody.velocity.x, 3);
			Assert.True(EngineLoop.RunUntil(() => !goatBody.simulated, kDeltaTime, 70));
			RaceStage.Send(controller, "Attack");
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(nextSpeed, goatBody.velocity.x, 3);

			System.Collections.Generic.List<BaseUsualObstacle> passed = new System.Collections.Generic.List<BaseUsualObstacle>();
			UsualObstaclePassInformer.onPass += passed.Add;
			try
			{
				this.Hit(trigger);
			}
			finally
			{
				UsualObstaclePassInformer.onPass -= passed.Add;
			}
			Assert.Equal(1, this.vehicle.damage);
			Assert.False(trigger.GetComponent<Collider2D>().enabled);
			Assert.True(goatBody.freezeRotation);
			Assert.Equal(UsualObstaclePassState.Failure, goat.passState);
			Assert.Equal(new BaseUsualObstacle[] { goat }, passed);

			goat.Recycle();
			Assert.Same(goat.transform, controller.transform.parent);
			Assert.Equal(Vector3.zero, controller.transform.localPosition);
			Assert.False(goatBody.simulated || goatBody.freezeRotation);
		}

		// KCR's stalactites' own rules short of their fall (each falls to the ground a raycast finds): the placeholders of the
		// prefab are replaced by the preset's stalactite in their spots (the table's, 1 and 2 along it); the preset's
		// ahead/behind ratio arms one of the two vehicle triggers per spawn; one stalactite hitting the vehicle body: a damage
		// point, all of them disarmed, the pass failed. Respawned, they hang armed again.
		[Theory]
		[InlineData(0f, true)]
		[InlineData(1f, false)]
		public void StalactitesTakeTheirPlaceholdersSpotsArmATriggerByThePresetAndHitTheVehicleOnce(float behindRatio, bool ahead)
		{
			ComponentPool<BaseObstacle> pool = this.Race<StalactitesObstacle>(BiomeName.KeleCity, SceneName.KCR);
			// The preset draws the trigger at random: its ratio set to each in turn.
			StalactitesPreset preset = (StalactitesPreset)Fields.Get(RaceObstacleKindTests.Prefab<StalactitesObstacle>(), "_preset");
			Fields.Set(preset, "_aheadBehindRatio", behindRatio);
			StalactitesObstacle obstacle = Spawn<StalactitesObstacle>(pool);
			EngineLoop.Step(kDeltaTime);
			Assert.Empty(obstacle.GetComponentsInChildren<Obstacles.StalactitesInternal.StalactitePlaceholder>(true));
			Obstacles.StalactitesInternal.Stalactite[] stalactites = obstacle.GetComponentsInChildren<Obstacles.StalactitesInternal.Stalactite>(true);
			Assert.Equal(new[] { kAhead + 1f, kAhead + 2f }, stalactites.Select(s => s.transform.position.x).OrderBy(x => x));
			Assert.All(stalactites, s => Assert.True(s.GetComponent<Collider2D>().enabled));
			Assert.Equal(ahead, ((Obstacles.StalactitesInternal.StalactiteVehicleTrigger)Fields.Get(obstacle, "_aheadTrigger")).state);
			Assert.Equal(!ahead, ((Obstacles.StalactitesInternal.StalactiteVehicleTrigger)Fields.Get(obstacle, "_behindTrigger")).state);

			this.Hit(stalactites[1]);
			Assert.Equal(1, this.vehicle.damage);
			Assert.All(stalactites, s => Assert.False(s.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Failure, obstacle.passState);

			obstacle.Recycle();
			Assert.Same(obstacle, Spawn<StalactitesObstacle>(pool));
			Assert.All(stalactites, s => Assert.True(s.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Success, obstacle.passState);
		}
	}
}
