// The rules of the moving obstacle kinds the obstacle generator's pool hands out over the race track: the falling tree,
// the bridge that falls under the vehicle, the stalactites, the hedgehogs, the rolling stones, the desert beetle and the big
// goat; each drives the loaded vehicle's damage handler and the obstacle's pass state.
using System;
using System.Linq;
using DALRITRO.Utilities;
using Obstacles;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceObstacleRuleTests : SaveFolderTest, IDisposable
	{
		private readonly BaseVehicleController vehicle;
		private readonly BodyTriggerController body;
		/// <summary>The vehicle body's trigger collider (tagged VehicleBody).</summary>
		private readonly Collider2D bodyCollider;

		public RaceObstacleRuleTests()
		{
			RaceStage.Open();
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			this.vehicle = RaceVehicleTests.Loader(manager).Load();
			Fields.Set(manager, "_vehicle", this.vehicle);
			manager.worldBuilder.Init();
			this.body = (BodyTriggerController)Fields.Get(this.vehicle, "_bodyTrigger");
			this.body.tag = "VehicleBody";
			this.bodyCollider = this.body.gameObject.AddComponent<BoxCollider2D>();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		private static ComponentPool<BaseObstacle> Pool(BaseObstacle prefab)
		{
			return new ComponentPool<BaseObstacle>(1, prefab, new GameObject("Obstacles").transform);
		}

		/// <summary>The obstacle out of its pool (OnInstantiate, OnPop), spawned on the track at x 10.</summary>
		private static T Spawn<T>(ComponentPool<BaseObstacle> pool) where T : BaseObstacle
		{
			BaseObstacle obstacle = pool.Pop();
			obstacle.OnSpawn(new Vector2(10f, 0f));
			return (T)obstacle;
		}

		/// <summary>The collider a prefab's Collider2D field names, on the field owner's GameObject (tag given for a damager).</summary>
		private static Collider2D Collider(Component owner, string field, string tag = null)
		{
			if (tag != null)
			{
				owner.tag = tag;
			}
			Collider2D collider = owner.gameObject.AddComponent<BoxCollider2D>();
			Fields.Set(owner, field, collider);
			return collider;
		}

		/// <summary>A surface asset as an obstacle's prefab holds it: a flat slope down, the middle and a flat slope up.</summary>
		private static void Ground(Component obstacle)
		{
			CompositeSurfaceGenerator ground = ScriptableObject.CreateInstance<CompositeSurfaceGenerator>();
			Fields.Set(ground, "_begin", null);
			Fields.Set(ground, "_endProto", null);
			foreach (string slope in new[] { "_beginSlope", "_endSlopeProto" })
			{
				PredefinedSegmentGenerator flat = ScriptableObject.CreateInstance<PredefinedSegmentGenerator>();
				RaceGateTests.Flat(flat);
				Fields.Set(ground, slope, flat);
			}
			Fields.Set(ground, "_middleProto", ScriptableObject.CreateInstance<SimpleSlopeSegmentGenerator>());
			Fields.Set(obstacle, "_segmentGeneratorProto", ground);
		}

		/// <summary>A damager touching the vehicle body: the body's trigger reports it to the damage handler, the damager hears the body.</summary>
		private void Hit(Component damager)
		{
			RaceStage.Send(this.body, "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
			RaceStage.Send(damager, "OnTriggerEnter2D", this.bodyCollider);
		}

		// The vehicle body entering the tree's trigger makes it fall once (its damager armed, rotated from the start to the end
		// angle); the falling tree hits the body once: a damage point, the pass failed. Respawned, the tree stands harmless again.
		[Fact]
		public void ATreeFallsOnceOnTheVehicleAndHitsItOnce()
		{
			TreefallObstacle prefab = RaceStage.Prefab<TreefallObstacle>("Treefall");
			Collider(prefab, "_trigger");
			Obstacles.TreefallInternal.TreefallDamager damager = (Obstacles.TreefallInternal.TreefallDamager)Fields.Get(prefab, "_damager");
			Collider(damager, "_collider", "Damager");
			TreefallPreset preset = (TreefallPreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_startAngleRange", new FloatRange(-20f, -20f));
			Fields.Set(preset, "_endAngleRange", new FloatRange(-90f, -90f));
			Fields.Set(preset, "_fallCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			TreefallObstacle tree = Spawn<TreefallObstacle>(pool);
			damager = (Obstacles.TreefallInternal.TreefallDamager)Fields.Get(tree, "_damager");
			Collider2D hitter = damager.GetComponent<Collider2D>();
			Collider2D trigger = (Collider2D)Fields.Get(tree, "_trigger");
			Assert.False(hitter.enabled);
			Assert.Equal(340f, damager.transform.eulerAngles.z, 2);

			RaceStage.Send(tree, "OnTriggerEnter2D", this.bodyCollider);
			Assert.True(hitter.enabled);
			EngineLoop.Run(5, RaceStage.kDeltaTime);
			Assert.Equal(270f, damager.transform.eulerAngles.z, 2);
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
			Assert.Equal(340f, damager.transform.eulerAngles.z, 2);
			Assert.Equal(UsualObstaclePassState.Success, tree.passState);
		}

		// A bridge 4 long (sagging 1, bars 1 long) hangs 5 bars. The vehicle body entering its fall zone turns the zone off and,
		// unless the vehicle is invulnerable, the bars fall one by one (a body made dynamic each bar delay), tearing their ropes;
		// 2 s after the last one the bars go back to their pool. Respawned, the bridge hangs whole again.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ABridgeFallsBarByBarUnderAVulnerableVehicle(bool invulnerable)
		{
			BridgeObstacle prefab = RaceStage.Prefab<BridgeObstacle>("Bridge");
			Ground(prefab);
			BridgeObstaclePreset preset = (BridgeObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_lengthRange", new FloatRange(4f, 4f));
			Fields.Set(preset, "_xPosStep", 1f);
			Fields.Set(preset, "_sagging", 1f);
			Fields.Set(preset, "_barSize", 1f);
			Fields.Set(preset, "_barFallDelay", 0.1f);
			Fields.Set(preset, "_ropeFactor", 0.5f);
			Fields.Set(preset, "_ropeBarFillFactor", 0.5f);
			Fields.Set(preset, "_barPrefab", RaceStage.Prefab<Obstacles.BridgeInternal.BridgeBar>("Bar"));
			Fields.Set(preset, "_ropePrefab", RaceStage.Prefab<Obstacles.BridgeInternal.BridgeRope>("Rope"));
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			BridgeObstacle bridge = Spawn<BridgeObstacle>(pool);
			Obstacles.BridgeInternal.BridgeBar[] bars = ((System.Collections.Generic.List<Obstacles.BridgeInternal.BridgeBar>)Fields.Get(bridge, "_bars")).ToArray();
			Func<int> fallen = () => bars.Count(bar => bar.surfaceBody.bodyType == RigidbodyType2D.Dynamic);
			SplineLineRenderer[] ropes = ((Transform)Fields.Get(bridge, "_ropeRoot")).GetComponentsInChildren<SplineLineRenderer>(true);
			Obstacles.BridgeInternal.BridgeVehicleTrigger trigger = (Obstacles.BridgeInternal.BridgeVehicleTrigger)Fields.Get(bridge, "_vehicleTrigger");
			Assert.Equal(5, bars.Length);
			Assert.Equal(0, fallen());
			Assert.Equal(2, ropes.Count(rope => rope.gameObject.activeInHierarchy));
			Assert.True(trigger.state);

			this.vehicle.isInvulnerable = invulnerable;
			RaceStage.Send(trigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(trigger.state);
			Assert.Equal(invulnerable ? 0 : 1, fallen());
			EngineLoop.Run(15, RaceStage.kDeltaTime);
			Assert.Equal(invulnerable ? 0 : 3, fallen());
			EngineLoop.Run(30, RaceStage.kDeltaTime);
			Assert.Equal(invulnerable ? 0 : 5, fallen());
			Assert.Equal(invulnerable ? 0 : 2, ropes.Count(rope => rope.gameObject.activeInHierarchy && rope.enabled));
			EngineLoop.Run(125, RaceStage.kDeltaTime);
			Assert.Equal(invulnerable ? 5 : 0, bars.Count(bar => bar.gameObject.activeSelf));

			bridge.Recycle();
			Assert.Same(bridge, Spawn<BridgeObstacle>(pool));
			bars = ((System.Collections.Generic.List<Obstacles.BridgeInternal.BridgeBar>)Fields.Get(bridge, "_bars")).ToArray();
			Assert.Equal(5, bars.Count(bar => bar.gameObject.activeSelf));
			Assert.Equal(0, fallen());
			Assert.True(trigger.state);
		}

		// A row of 3 hedgehogs runs from its spawn; the vehicle body reaching the first turns the row's trigger off and stops them
		// one per hop delay. One hedgehog hitting the body: a damage point, every hedgehog of the row disarmed, the pass failed.
		// The vehicle's crash sets them running again after the run start delay. Respawned, the row runs armed again.
		[Fact]
		public void HedgehogsStopOneByOneForTheVehicleHitItOnceAndRunAgainAfterItsCrash()
		{
			HedgehogsObstacle prefab = RaceStage.Prefab<HedgehogsObstacle>("Hedgehogs");
			Collider(Fields.Get(prefab, "_trigger") as Component, "_trigger");
			Obstacles.HedgehogsInternal.HedgehogDamager hedgehog = RaceStage.Prefab<Obstacles.HedgehogsInternal.HedgehogDamager>("Hedgehog");
			Collider(hedgehog, "_collider", "Damager");
			Collider(Fields.Get(hedgehog, "_vehicleTrigger") as Component, "_trigger");
			Fields.Set(prefab, "_prefab", hedgehog);
			HedgehogsObstaclePreset preset = (HedgehogsObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_countRange", new IntRange(3, 3));
			Fields.Set(preset, "_hopDelay", 0.1f);
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			HedgehogsObstacle row = Spawn<HedgehogsObstacle>(pool);
			Func<Obstacles.HedgehogsInternal.HedgehogDamager[]> hedgehogs = () => ((Transform)Fields.Get(row, "_hedgehogsRoot"))
				.GetComponentsInChildren<Obstacles.HedgehogsInternal.HedgehogDamager>(true).Where(h => h.gameObject.activeSelf).OrderBy(h => h.transform.position.x).ToArray();
			Func<bool[]> running = () => hedgehogs().Select(h => h.isRunning).ToArray();
			Component trigger = (Component)Fields.Get(row, "_trigger");
			Assert.Equal(new[] { true, true, true }, running());

			RaceStage.Send(trigger, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(((Collider2D)Fields.Get(trigger, "_trigger")).enabled);
			Assert.Equal(new[] { false, true, true }, running());
			EngineLoop.Run(7, RaceStage.kDeltaTime);
			Assert.Equal(new[] { false, false, true }, running());
			EngineLoop.Run(7, RaceStage.kDeltaTime);
			Assert.Equal(new[] { false, false, false }, running());

			this.Hit(hedgehogs()[1]);
			Assert.Equal(1, this.vehicle.damage);
			Assert.All(hedgehogs(), h => Assert.False(h.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Failure, row.passState);

			RaceStage.Send(this.vehicle, "AnimEvent_Crash");
			EngineLoop.Run(30, RaceStage.kDeltaTime);
			Assert.Equal(new[] { false, false, false }, running());
			Assert.True(EngineLoop.RunUntil(() => running().All(r => r), RaceStage.kDeltaTime, 120));

			row.Recycle();
			Assert.Same(row, Spawn<HedgehogsObstacle>(pool));
			Assert.Equal(new[] { true, true, true }, running());
			Assert.All(hedgehogs(), h => Assert.True(h.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Success, row.passState);
		}

		// A row of 3 rolling stones shakes the camera near the vehicle by the share of stones still whole: the goat in a stone's
		// trigger makes it break itself (its damager off, the shake weaker); a stone hitting the vehicle body: a damage point,
		// the row disarmed, the pass failed. The vehicle's crash turns the stones' triggers off and fades the shake out.
		[Fact]
		public void RollingStonesShakeByTheStonesLeftHitTheVehicleOnceAndCalmAfterItsCrash()
		{
			RollingStonesObstacle prefab = RaceStage.Prefab<RollingStonesObstacle>("RollingStones");
			Obstacles.RollingStonesInternal.RollingStoneDamager stone = RaceStage.Prefab<Obstacles.RollingStonesInternal.RollingStoneDamager>("Stone");
			Collider(stone, "_collider", "Damager");
			Collider(Fields.Get(stone, "_vehicleTrigger") as Component, "_trigger");
			Fields.Set(prefab, "_prefab", stone);
			RollingStonesObstaclePreset preset = (RollingStonesObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_countRange", new IntRange(3, 3));
			Fields.Set(preset, "_sizeRange", new FloatRange(1f, 1f));
			Fields.Set(preset, "_shakeMinDistance", 100f);
			Fields.Set(preset, "_shakeForceCurve", AnimationCurve.Linear(0f, 1f, 1f, 1f));
			RollingStonesObstacle row = Spawn<RollingStonesObstacle>(Pool(prefab));
			Obstacles.RollingStonesInternal.RollingStoneDamager[] stones = ((Transform)Fields.Get(row, "_stonesRoot"))
				.GetComponentsInChildren<Obstacles.RollingStonesInternal.RollingStoneDamager>(true).Where(h => h.gameObject.activeSelf).ToArray();
			Func<Obstacles.RollingStonesInternal.RollingStoneDamager, Component> trigger = s => (Component)Fields.Get(s, "_vehicleTrigger");
			WunderCameraExtra.WunderCameraShakeFloater floater = (WunderCameraExtra.WunderCameraShakeFloater)Fields.Get(row, "_floater");
			Assert.Equal(3, stones.Length);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(1f, floater.factor, 3);

			RaceStage.Send(trigger(stones[0]), "OnTriggerEnter2D", new GameObject("Goat") { tag = "Goat" }.AddComponent<BoxCollider2D>());
			Assert.False(stones[0].GetComponent<Collider2D>().enabled);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Equal(2f / 3f, floater.factor, 3);
			Assert.Equal(UsualObstaclePassState.Success, row.passState);

			this.Hit(stones[2]);
			Assert.Equal(1, this.vehicle.damage);
			Assert.All(stones, s => Assert.False(s.GetComponent<Collider2D>().enabled));
			Assert.Equal(UsualObstaclePassState.Failure, row.passState);

			RaceStage.Send(this.vehicle, "AnimEvent_Crash");
			Assert.All(stones, s => Assert.False(((Collider2D)Fields.Get(trigger(s), "_trigger")).enabled));
			EngineLoop.Run(150, RaceStage.kDeltaTime);
			Assert.InRange(floater.factor, 0.1f, 0.5f);
			EngineLoop.Run(160, RaceStage.kDeltaTime);
			Assert.Equal(0f, floater.factor);
		}

		// The preset picks the beetle's way at each spawn. A flying one, met by the vehicle body, swaps its ground damager for the
		// flying and hero ones and rises by its fly offset; its hero damager hitting the body: a damage point, the beetle bursts
		// (body gone, damagers off), the pass failed. Respawned as a chasing one: the vehicle turns its pass trigger off, its
		// chase trigger sends it along its chase offset and, at the end, it reports its pass itself; a bumper bursts it harmlessly.
		[Fact]
		public void ADesertBeetleFliesOrChasesByItsPresetAndBurstsOnAHit()
		{
			DesertBeetleObstacle prefab = RaceStage.Prefab<DesertBeetleObstacle>("Beetle");
			foreach (string trigger in new[] { "_vehicleTrigger", "_chaseTrigger" })
			{
				Collider(Fields.Get(prefab, trigger) as Component, "_trigger");
			}
			Collider(prefab, "_chasingDamager", "Damager");
			Collider(prefab, "_flyingDamager");
			Collider(Fields.Get(prefab, "_heroDamager") as Component, "_trigger", "Damager");
			DesertBeetleObstaclePreset preset = (DesertBeetleObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_chaseVsRiseRatio", 1f);
			ComponentPool<BaseObstacle> pool = Pool(prefab);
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
			EngineLoop.Run(190, RaceStage.kDeltaTime);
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
				EngineLoop.Run(150, RaceStage.kDeltaTime);
				Assert.Empty(passed);
				Assert.True(EngineLoop.RunUntil(() => passed.Count > 0, RaceStage.kDeltaTime, 60));
				Assert.Equal(new IObstacle[] { beetle }, passed);
				Assert.Equal(0.36f, beetle.transform.position.y, 2);
			}
			finally
			{
				BaseObstaclePassInformer.onPass -= passed.Add;
			}
			RaceStage.Send(beetle, "OnTriggerEnter2D", new GameObject("Bumper") { tag = "Bumper" }.AddComponent<BoxCollider2D>());
			Assert.False(body.activeSelf || chasing.enabled);
			Assert.Equal(UsualObstaclePassState.Success, beetle.passState);
		}

		// The vehicle body waking the big goat (its animator's Awake, Jump Start and Jump Finish events sent as the clips would):
		// it jumps its jump width ahead, then runs ahead of a vehicle still behind it (then rams it from the front), or rams a
		// vehicle already past it from behind (then runs away), at speeds between the vehicle's normal (1.8) and booster (3.2)
		// speeds; the Turn clip's event starts the next phase. Its trigger hitting the body: a damage point, the trigger off, the
		// salto, the pass failed and reported. Back in the pool it stands where it was, harmless.
		[Theory]
		[InlineData(false, 1.94f, -2.5f)]
		[InlineData(true, 3.2f, -1.8f)]
		public void TheBigGoatJumpsAheadAndRunsOrRamsByWhereTheVehicleIs(bool vehiclePast, float speed, float nextSpeed)
		{
			Race.Obstacles.BigGoatObstacle prefab = RaceStage.Prefab<Race.Obstacles.BigGoatObstacle>("BigGoat");
			Collider(Fields.Get(prefab, "_trigger") as Component, "_trigger");
			Race.Obstacles.BigGoatController controller = (Race.Obstacles.BigGoatController)Fields.Get(prefab, "_movableController");
			Collider(Fields.Get(controller, "_vehicleTrigger") as Component, "_trigger", "Damager");
			BigGoatObstaclePreset preset = (BigGoatObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_normalVsDelayedRatio", 0f);
			object attack = Fields.Get(preset, "_normalAttack");
			Fields.Set(attack, "runAheadDurationRange", new FloatRange(1f, 1f));
			Fields.Set(attack, "ramBackDuration", 1f);
			Fields.Set(attack, "runAwaySpeed", 0f);
			Fields.Set(preset, "_normalAttack", attack);
			RaceStage.Enable(preset);
			Fields.Set(controller, "_preset", preset);
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			Race.Obstacles.BigGoatObstacle goat = Spawn<Race.Obstacles.BigGoatObstacle>(pool);
			controller = (Race.Obstacles.BigGoatController)Fields.Get(goat, "_movableController");
			Rigidbody2D goatBody = (Rigidbody2D)Fields.Get(controller, "_body");
			Component trigger = (Component)Fields.Get(controller, "_vehicleTrigger");
			Assert.False(trigger.GetComponent<Collider2D>().enabled);

			RaceStage.Send((Component)Fields.Get(goat, "_trigger"), "OnTriggerEnter2D", this.bodyCollider);
			RaceStage.Send(controller, "AnimEvent_Awake");
			RaceStage.Send(controller, "AnimEvent_JumpStart");
			EngineLoop.Run(70, RaceStage.kDeltaTime);
			Assert.Equal(12f, controller.transform.position.x, 3);
			this.vehicle.transform.position = new Vector3(vehiclePast ? 100f : 0f, 0f, 0f);
			RaceStage.Send(controller, "AnimEvent_JumpFinish");
			Assert.True(trigger.GetComponent<Collider2D>().enabled);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.True(goatBody.simulated);
			Assert.Equal(speed, goatBody.velocity.x, 3);
			Assert.True(EngineLoop.RunUntil(() => !goatBody.simulated, RaceStage.kDeltaTime, 70));
			RaceStage.Send(controller, "Attack");
			EngineLoop.Step(RaceStage.kDeltaTime);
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

		// The stalactites' own rules short of their fall (each falls to the ground a raycast finds): the placeholders of the
		// prefab are replaced by the preset's stalactite in their spots; the preset's ahead/behind ratio arms one of the two
		// vehicle triggers per spawn; one stalactite hitting the vehicle body: a damage point, all of them disarmed, the pass
		// failed. Respawned, they hang armed again.
		[Theory]
		[InlineData(0f, true)]
		[InlineData(1f, false)]
		public void StalactitesTakeTheirPlaceholdersSpotsArmATriggerByThePresetAndHitTheVehicleOnce(float behindRatio, bool ahead)
		{
			StalactitesObstacle prefab = RaceStage.Prefab<StalactitesObstacle>("Stalactites");
			Ground(prefab);
			foreach (string trigger in new[] { "_aheadTrigger", "_behindTrigger" })
			{
				Collider(Fields.Get(prefab, trigger) as Component, "_trigger");
			}
			((Component)Fields.Get(prefab, "_passTrigger")).transform.localPosition = new Vector3(6f, 0f, 0f);
			foreach (float x in new[] { 3f, 1f, 2f })
			{
				RaceStage.Child<Obstacles.StalactitesInternal.StalactitePlaceholder>(prefab.transform, "Placeholder").transform.localPosition = new Vector3(x, 4f, 0f);
			}
			Obstacles.StalactitesInternal.Stalactite stalactite = RaceStage.Prefab<Obstacles.StalactitesInternal.Stalactite>("Stalactite");
			Collider(stalactite, "_collider", "Damager");
			StalactitesPreset preset = (StalactitesPreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_stalactitePrefabs", new[] { stalactite });
			Fields.Set(preset, "_aheadBehindRatio", behindRatio);
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			StalactitesObstacle obstacle = Spawn<StalactitesObstacle>(pool);
			EngineLoop.Step(RaceStage.kDeltaTime);
			Assert.Empty(obstacle.GetComponentsInChildren<Obstacles.StalactitesInternal.StalactitePlaceholder>(true));
			Obstacles.StalactitesInternal.Stalactite[] stalactites = obstacle.GetComponentsInChildren<Obstacles.StalactitesInternal.Stalactite>(true);
			Assert.Equal(new[] { 11f, 12f, 13f }, stalactites.Select(s => s.transform.position.x).OrderBy(x => x));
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
