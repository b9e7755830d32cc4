// Boss races: the rules of the bosses' attacks left by BossAttackTests and BossTornadoTests, driven through the bosses'
// own classes; each contact, animation event and animator state the engine would report is sent as it would send it.
using System;
using System.Collections.Generic;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossRuleTests : SaveFolderTest, IDisposable
	{
		private const float kDeltaTime = RaceStage.kDeltaTime;
		private static readonly int kHeadTurned = Animator.StringToHash("IsHeadTurned");

		public BossRuleTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// ---- KCB: the giant ----

		// The giant takes a pierce trigger only once it walks beside the rider (not while approaching). The attack stops the
		// obstacles, shows the tongue; once the tongue's idle state is entered it strikes ahead of the vehicle after its
		// delay. The hide event ends it: a miss unless the tongue's damager touched the vehicle's body (which the vehicle's
		// damage handler takes as a hit); either way the obstacles come back.
		[Fact]
		public void TheGiantsPierceTongueIsAMissOnlyWhenItsDamagerNeverTouchedTheVehicle()
		{
			(GiantBoss giant, BaseVehicleController vehicle) = Giant();
			GiantPierceTongue tongue = (GiantPierceTongue)Get(giant, "_pierceTongue");
			Animator animator = (Animator)Get(giant, "_animator");
			ObstacleGenerator obstacles = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			int tongues = 0, misses = 0;
			giant.onTongue += () => tongues++;
			giant.onMiss += () => misses++;

			// Revealed behind the rider: still approaching, the trigger is let pass.
			giant.RevealBehind();
			EngineLoop.Step(kDeltaTime);
			Trigger(GiantBaseTongue.Type.Pierce);
			Assert.Equal(0, tongues);
			// Beside the rider it walks on (its head no longer turned back): now the triggers count.
			Assert.True(animator.GetBool(kHeadTurned));
			Assert.True(EngineLoop.RunUntil(() => !animator.GetBool(kHeadTurned), kDeltaTime, 1200));

			for (int attack = 0; attack < 2; attack++)
			{
				Trigger(GiantBaseTongue.Type.Pierce);
				Assert.Equal(attack + 1, tongues);
				Assert.False(obstacles.enabled);
				Assert.True(animator.GetBool(Animator.StringToHash("IsTongueShown")));
				// The animator reaches the tongue's idle state.
				EngineLoop.Run(30, kDeltaTime);
				Assert.False(tongue.wait.keepWaiting);
				EnterExit(animator).OnStateEnter(animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => tongue.wait.keepWaiting, kDeltaTime, 120));
				Assert.True(tongue.transform.position.x > vehicle.transform.position.x);
				GiantTongueDamager damager = (GiantTongueDamager)Get(tongue, "_damager");
				Assert.True(damager.state);
				if (attack == 1)
				{
					// The second tongue reaches the vehicle's body: the damager and the body both report the contact.
					RaceStage.Send(damager, "OnTriggerEnter2D", Body(vehicle));
					RaceStage.Send((Component)Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
					Assert.False(damager.state);
				}
				// The hide animation's end event.
				RaceStage.Send(tongue, "AnimEvent_OnHide");
				EngineLoop.Step(kDeltaTime);
				Assert.False(animator.GetBool(Animator.StringToHash("IsTongueShown")));
				Assert.True(obstacles.enabled);
				Assert.Equal(1, misses);
				Assert.Equal(attack, vehicle.damage);
			}
		}

		// The spank is the giant's cunning attack: it drops back behind the camera's left edge first, and only there does
		// the tongue strike from behind; the obstacles come back at the spank. The attack ends when the tongue's animator
		// leaves its spank state: a miss without a hit, and the giant walks up to the rider again.
		[Fact]
		public void TheGiantSpanksFromTheCamerasLeftEdgeAndComesBackAfterIt()
		{
			(GiantBoss giant, BaseVehicleController vehicle) = Giant();
			GiantSpankTongue tongue = (GiantSpankTongue)Get(giant, "_spankTongue");
			Animator animator = (Animator)Get(giant, "_animator");
			ObstacleGenerator obstacles = BaseRaceManager.I.worldBuilder.obstacleGenerator;
			int cunnings = 0, misses = 0;
			giant.onCunning += () => cunnings++;
			giant.onMiss += () => misses++;
			giant.RevealBehind();
			Assert.True(EngineLoop.RunUntil(() => !animator.GetBool(kHeadTurned), kDeltaTime, 1200));

			Trigger(GiantBaseTongue.Type.Spank);
			Assert.Equal(1, cunnings);
			Assert.False(obstacles.enabled);
			// It falls back out of sight behind the camera's left edge; the rider drives on (the camera follows), the edge
			// passes the giant: there the tongue strikes.
			EngineLoop.Run(1800, kDeltaTime);
			Assert.False(tongue.wait.keepWaiting);
			vehicle.transform.position += new Vector3(2f, 0f, 0f);
			Assert.True(EngineLoop.RunUntil(() => tongue.wait.keepWaiting, kDeltaTime, 600));
			Assert.True(giant.transform.position.x < BaseRaceManager.I.camera.anchors[WunderCamera.Anchor.Left].x);
			Assert.True(((GiantTongueDamager)Get(tongue, "_damager")).state);
			Assert.True(EngineLoop.RunUntil(() => obstacles.enabled, kDeltaTime, 300));

			// The tongue's animator leaves its spank state.
			EnterExit((Animator)Get(tongue, "_animator")).OnStateExit(null, default, 0);
			Assert.True(EngineLoop.RunUntil(() => misses == 1, kDeltaTime, 10));
			Assert.False(animator.GetBool(Animator.StringToHash("IsCunning")));
			Assert.True(animator.GetBool(kHeadTurned));
		}

		// The KCB giant as its scene holds it, beside the race scene's loaded vehicle: tongues with their damagers (tagged,
		// with colliders), the animator's controller listing the tongue's idle-state behaviour; set up as KCB_Manager does.
		private static (GiantBoss, BaseVehicleController) Giant()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			// KCB's surface path lies over a master path (the ground the giant walks on).
			SimplePathGenerator master = new GameObject("MasterPath").AddComponent<SimplePathGenerator>();
			Set(master, "_proceduralGeneratorPrototype", ScriptableObject.CreateInstance<SimpleSlopeSegmentGenerator>());
			Set(manager.worldBuilder.surfacePathGenerator, "_master", master);
			manager.worldBuilder.Init();
			GameObject root = new GameObject("Giant");
			root.SetActive(false);
			Animator animator = root.AddComponent<Animator>();
			animator.runtimeAnimatorController = new RuntimeAnimatorController();
			EnterExitStateAnimatorBehaviour idle = ScriptableObject.CreateInstance<EnterExitStateAnimatorBehaviour>();
			Set(idle, "_behaviourName", "TongueIdle");
			((List<StateMachineBehaviour>)Get(animator.runtimeAnimatorController, "behaviours")).Add(idle);
			GiantBoss giant = root.AddComponent<GiantBoss>();
			Set(giant, "_animator", animator);
			RaceStage.Fill(giant, root.transform, 1);
			foreach (string name in new[] { "_pierceTongue", "_spankTongue", "_crawlTongue" })
			{
				Component damager = (Component)Get(Get(giant, name), "_damager");
				damager.tag = "Damager";
				Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			}
			// The spanking tongue's animator: the behaviour on its spank state.
			Animator spank = (Animator)Get(Get(giant, "_spankTongue"), "_animator");
			spank.runtimeAnimatorController = new RuntimeAnimatorController();
			((List<StateMachineBehaviour>)Get(spank.runtimeAnimatorController, "behaviours")).Add(ScriptableObject.CreateInstance<EnterExitStateAnimatorBehaviour>());
			// The crawling tongue's animated points, base to tip.
			Transform points = (Transform)Get(Get(giant, "_crawlTongue"), "_animatedPointsRoot");
			RaceStage.Child<GiantCrawlTongueAnimatedPoint>(points, "Base");
			RaceStage.Child<GiantCrawlTongueAnimatedPoint>(points, "Tip");
			root.SetActive(true);
			giant.Init(vehicle);
			return (giant, vehicle);
		}

		// The enter/exit behaviour on an animator's state (the giant's tongue idle, the spanking tongue's spank).
		private static EnterExitStateAnimatorBehaviour EnterExit(Animator animator)
		{
			return animator.GetBehaviour<EnterExitStateAnimatorBehaviour>();
		}

		// The rider's body reaches one of the giant's attack triggers on the road, as the engine reports the contact.
		private static void Trigger(GiantBaseTongue.Type type)
		{
			// Made by the obstacle generator's pool.
			GameObject gameObject = new GameObject("AttackTrigger");
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			GiantBossAttackTrigger trigger = gameObject.AddComponent<GiantBossAttackTrigger>();
			RaceStage.Fill(trigger, gameObject.transform, 2);
			Set(trigger, "_type", type);
			Set(trigger, "_trigger", collider);
			trigger.OnInstantiate();
			GameObject body = new GameObject("VehicleBody") { tag = "VehicleBody" };
			RaceStage.Send(trigger, "OnTriggerEnter2D", body.AddComponent<BoxCollider2D>());
		}

		// ---- NFB: Chuchunya ----

		// Chuchunya attacks at an attack trigger it sees only while the attack probability of the current stretch is above
		// zero; each distance marker it sees moves on to the next stretch's probability. The attack comes after its
		// scream, with its damager on; it calms down on its own when the attack runs out (no hit), or at once when its
		// vehicle trigger meets the rider's body (the vehicle's damage handler takes the damager's hit). At the last
		// marker it hides.
		[Fact]
		public void ChuchunyaAttacksOnlyOnAStretchWithAChanceAndCalmsDownOnAHitOrWhenTheAttackRunsOut()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			ChuchunyaController boss = Chuchunya();
			ChuchunyaDamager damager = (ChuchunyaDamager)Get(boss, "_damager");
			Component vision = (Component)Get(boss, "_visionTrigger");
			List<ChuchunyaController.State> states = new List<ChuchunyaController.State>();
			boss.onStateChanged += (from, to) => states.Add(to);
			// As NFB_Manager's start does, out of the intro; it runs 5 s after its start.
			boss.Init(vehicle, false);
			Assert.True(EngineLoop.RunUntil(() => states.Contains(ChuchunyaController.State.Normal), kDeltaTime, 400));

			// The first stretch's chance is zero: no attack.
			RaceStage.Send(vision, "OnTriggerEnter2D", Tagged<ChuchunyaAttackTrigger>("Damager"));
			EngineLoop.Run(60, kDeltaTime);
			Assert.Equal(new[] { ChuchunyaController.State.Normal }, states);

			// Past a marker (the first of three) the chance is one: the scream first, then the attack until it runs out.
			SimpleDistanceMarker marker = (SimpleDistanceMarker)Tagged<SimpleDistanceMarker>("DistanceMarker").GetComponent<BaseDistanceMarker>();
			marker.Init(0, 3);
			RaceStage.Send(vision, "OnTriggerEnter2D", marker.GetComponent<Collider2D>());
			RaceStage.Send(vision, "OnTriggerEnter2D", Tagged<ChuchunyaAttackTrigger>("Damager"));
			Assert.Equal(ChuchunyaController.State.PreAttack, states[states.Count - 1]);
			Assert.False(damager.state);
			Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
			Assert.Equal(ChuchunyaController.State.Attack, states[states.Count - 1]);
			Assert.True(EngineLoop.RunUntil(() => !damager.state, kDeltaTime, 400));
			Assert.Equal(ChuchunyaController.State.CalmDownNoHit, states[states.Count - 1]);

			// The next attack reaches the rider: calmed down at once, after a hit.
			EngineLoop.Run(60, kDeltaTime);
			RaceStage.Send(vision, "OnTriggerEnter2D", Tagged<ChuchunyaAttackTrigger>("Damager"));
			Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
			RaceStage.Send((Component)Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
			RaceStage.Send((Component)Get(boss, "_vehicleTrigger"), "OnTriggerEnter2D", Body(vehicle));
			Assert.Equal(ChuchunyaController.State.CalmDownAfterHit, states[states.Count - 1]);
			Assert.False(damager.state);
			Assert.Equal(1, vehicle.damage);

			// The last marker: it hides.
			marker.Init(2, 3);
			RaceStage.Send(vision, "OnTriggerEnter2D", marker.GetComponent<Collider2D>());
			Assert.Equal(ChuchunyaController.State.Hide, states[states.Count - 1]);
		}

		// Chuchunya as the NFB scene holds it: its triggers (each with its collider, awake before the boss takes them), its
		// body, the damager's collider, the scream durations and the chance of each stretch of the road.
		private static ChuchunyaController Chuchunya()
		{
			GameObject root = new GameObject("Chuchunya");
			root.SetActive(false);
			ChuchunyaController boss = root.AddComponent<ChuchunyaController>();
			foreach ((string field, Type type) in new[] { ("_visionTrigger", typeof(ChuchunyaVisionTrigger)), ("_vehicleTrigger", typeof(ChuchunyaVehicleTrigger)) })
			{
				GameObject trigger = new GameObject(field);
				trigger.AddComponent<BoxCollider2D>();
				Set(boss, field, trigger.AddComponent(type));
				trigger.transform.SetParent(root.transform, false);
			}
			RaceStage.Fill(boss, root.transform, 1);
			Set(boss, "_body", root.AddComponent<Rigidbody2D>());
			Set(boss, "_collider", root.AddComponent<CircleCollider2D>());
			Component damager = (Component)Get(boss, "_damager");
			Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			Set(boss, "_attackScreamDuration", 0.5f);
			Set(boss, "_calmDownScreamDuration", 0.5f);
			Set(boss, "_attackProbabilities", new[] { 0f, 1f, 1f });
			root.SetActive(true);
			return boss;
		}

		// ---- GFB: the bear's machine ----

		// A totem, hedgehogs or a blast reaching the bear's obstacle hit trigger hurts it only while it takes part in the
		// race: not while passive (its reveal), and of the damagers only those three kinds. Once the rider crashes the bear
		// retreats and takes no more hits.
		[Fact]
		public void TheBearIsHurtByTotemsOnlyWhileActiveAndNotOnceItRetreats()
		{
			(GFB_BearBoss bear, BaseVehicleController vehicle) = Bear();
			Component hitTrigger = (Component)Get(bear, "_obstacleHitTrigger");
			int hits = 0;
			bear.onHit += () => hits++;
			// As GFB_Manager's main stage does: revealed passive, then active.
			bear.Run(GFB_BearBossHelper.State.Passive);
			RaceStage.Send(hitTrigger, "OnTriggerEnter2D", Tagged<GFB_TotemObstacle>("Damager"));
			Assert.Equal(0, hits);
			bear.SetActive();
			RaceStage.Send(hitTrigger, "OnTriggerEnter2D", Tagged<Obstacles.RockInternal.RockDamager>("Damager"));
			Assert.Equal(0, hits);
			RaceStage.Send(hitTrigger, "OnTriggerEnter2D", Tagged<GFB_TotemObstacle>("Damager"));
			Assert.Equal(1, hits);

			// The rider crashes (the vehicle's crash animation event).
			RaceStage.Send(vehicle, "AnimEvent_Crash");
			Assert.Equal(VehicleState.Crashed, vehicle.state);
			RaceStage.Send(hitTrigger, "OnTriggerEnter2D", Tagged<GFB_TotemObstacle>("Damager"));
			Assert.Equal(1, hits);
		}

		// The dipper drops only when it is up (or half up); each drop starts the miss watch, which reports a miss once the
		// hit wave's time and a short delay are over, unless the dipper or its hit wave met the rider's body meanwhile.
		[Fact]
		public void TheBearsDipperDropIsAMissUnlessTheDipperOrItsWaveHitsTheRider()
		{
			(GFB_BearBoss bear, BaseVehicleController vehicle) = Bear();
			GFB_Dipper dipper = (GFB_Dipper)Get(bear, "_dipper");
			GFB_BearBossMissDetector watch = (GFB_BearBossMissDetector)Get(dipper, "_missDetector");
			int misses = 0;
			watch.onMiss += () => misses++;
			// The travel book the dipper unlocks the bear's photo in (a manager from the Resources folder).
			Resources.Register("Prefabs/Managers/TravelBookManager", RaceStage.Prefab<TravelBook.TravelBookManager>("TravelBookManager").gameObject);
			// Revealed, as GFB_Manager's main stage does.
			bear.Run(GFB_BearBossHelper.State.Passive);
			EngineLoop.Step(kDeltaTime);

			// Down: nothing to drop.
			Assert.False(dipper.Drop());
			EngineLoop.Run(120, kDeltaTime);
			Assert.Equal(0, misses);

			// The lift animation's event: up. Dropped onto nothing: a miss.
			RaceStage.Send(dipper, "AnimEvent_DipperUp");
			Assert.True(dipper.Drop());
			EngineLoop.Run(30, kDeltaTime);
			Assert.Equal(0, misses);
			Assert.True(EngineLoop.RunUntil(() => misses == 1, kDeltaTime, 120));

			// Dropped again onto the rider, then the wave reaches the rider after a drop: no miss either time.
			foreach (string damager in new[] { "_dipperDamager", "_hitWave" })
			{
				Assert.True(dipper.Drop());
				Component hit = (Component)Get(watch, damager);
				RaceStage.Send(hit is GFB_HitWave wave ? wave.damager : hit, "OnTriggerEnter2D", Body(vehicle));
				EngineLoop.Run(180, kDeltaTime);
				Assert.Equal(1, misses);
			}
		}

		// The GFB bear as its scene holds it: its dipper's miss watch takes the dipper's damager and the bear's hit wave;
		// set up beside the race scene's vehicle as GFB_Manager's start does.
		private static (GFB_BearBoss, BaseVehicleController) Bear()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			GameObject root = new GameObject("BearBoss");
			root.SetActive(false);
			GFB_BearBoss bear = RaceStage.Child<GFB_BearBoss>(root.transform, "Bear");
			Component watch = (Component)Get(Get(bear, "_dipper"), "_missDetector");
			Set(watch, "_hitWave", Get(bear, "_hitWave"));
			Component dipperDamager = (Component)Get(watch, "_dipperDamager");
			Set(dipperDamager, "_collider", dipperDamager.gameObject.AddComponent<BoxCollider2D>());
			root.SetActive(true);
			bear.Init(vehicle);
			return (bear, vehicle);
		}

		// ---- STB: the tornado's obstacles ----

		// A mole that has surfaced and is met by the tornado's hit trigger is knocked down: its damager is off, so the rider
		// drives over it unhurt, and its boss trigger is spent; the mole's next run arms the boss trigger again.
		[Fact]
		public void TheTornadoKnocksDownASurfacedMoleOncePerRun()
		{
			GameObject gameObject = new GameObject("Mole");
			gameObject.SetActive(false);
			TornadoBossObstacles.STB_MoleDamager mole = gameObject.AddComponent<TornadoBossObstacles.STB_MoleDamager>();
			Collider2D damager = gameObject.AddComponent<BoxCollider2D>();
			Set(mole, "_collider", damager);
			RaceStage.Fill(mole, gameObject.transform, 1);
			Component bossTrigger = (Component)Get(mole, "_bossTrigger");
			Set(bossTrigger, "_trigger", bossTrigger.gameObject.AddComponent<BoxCollider2D>());
			gameObject.SetActive(true);
			// As the mole obstacle sets up its damager, then starts each run.
			mole.Init(null);
			GameObject tornado = new GameObject("TornadoHitTrigger") { tag = "TornadoBossHitTrigger" };
			Collider2D tornadoTrigger = tornado.AddComponent<BoxCollider2D>();

			for (int run = 0; run < 2; run++)
			{
				mole.Reinit();
				mole.Run(4f, 2f, 0f);
				Assert.True(((TornadoBossObstacles.STB_ObstacleBossTrigger)bossTrigger).state);
				Assert.True(EngineLoop.RunUntil(() => damager.enabled, kDeltaTime, 60));
				RaceStage.Send(bossTrigger, "OnTriggerEnter2D", tornadoTrigger);
				Assert.False(damager.enabled);
				Assert.False(((TornadoBossObstacles.STB_ObstacleBossTrigger)bossTrigger).state);
			}
		}

		// A totem met by the tornado's hit trigger collapses whole: every stacked part falls, and its collider and pass
		// trigger go off (the road is free and the totem is not counted as passed); a totem is smashed once.
		[Fact]
		public void TheTornadoCollapsesAWholeTotemAndFreesTheRoad()
		{
			RaceStage.Scene();
			GameObject gameObject = new GameObject("Totem");
			gameObject.SetActive(false);
			BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
			TornadoBossObstacles.STB_TotemObstacle totem = gameObject.AddComponent<TornadoBossObstacles.STB_TotemObstacle>();
			Obstacles.TotemInternal.WoodenTotemPart[] parts = new Obstacles.TotemInternal.WoodenTotemPart[3];
			for (int i = 0; i < parts.Length; i++)
			{
				GameObject part = new GameObject("Part" + i);
				part.transform.SetParent(gameObject.transform, false);
				part.AddComponent<BoxCollider2D>();
				part.AddComponent<SpriteRenderer>();
				parts[i] = part.AddComponent<Obstacles.TotemInternal.WoodenTotemPart>();
				RaceStage.Fill(parts[i], part.transform, 2);
			}
			Set(totem, "_parts", parts);
			// The totem's preset, read as the engine reads the asset.
			TotemPreset preset = ScriptableObject.CreateInstance<TotemPreset>();
			preset.OnAfterDeserialize();
			Set(totem, "_preset", preset);
			RaceStage.Fill(totem, gameObject.transform, 1);
			Component bossTrigger = (Component)Get(totem, "_bossTrigger");
			Set(bossTrigger, "_trigger", bossTrigger.gameObject.AddComponent<BoxCollider2D>());
			gameObject.SetActive(true);
			// Made by the obstacle generator's pool, then spawned on the road.
			totem.OnInstantiate();
			totem.OnSpawn(new Vector2(5f, 0f));
			Assert.True(collider.enabled);
			Assert.All(parts, p => Assert.True(p.state));
			BaseObstaclePassTrigger pass = (BaseObstaclePassTrigger)Get(totem, "_passTrigger");
			Assert.True(pass.state);

			GameObject tornado = new GameObject("TornadoHitTrigger") { tag = "TornadoBossHitTrigger" };
			RaceStage.Send(bossTrigger, "OnTriggerEnter2D", tornado.AddComponent<BoxCollider2D>());
			Assert.All(parts, p => Assert.False(p.state));
			Assert.False(collider.enabled);
			Assert.False(pass.state);
			Assert.False(((TornadoBossObstacles.STB_ObstacleBossTrigger)bossTrigger).state);
		}

		// ---- ALDAREX: the final crow ----

		// The red attack: the crow's head takes aim; the beam turns on (the rider's vehicle masked, the damager armed) only
		// once the animator has left the red attack's ready state and the aiming turn is over, sweeps for its duration,
		// turns off and the head turns back. Then the attack stops: a miss of the red attack unless the beam's damager met
		// the rider's body (a shock on the vehicle, the damage handler takes the hit). The crow attacks again after its pause.
		[Fact]
		public void TheFinalCrowsBeamMasksTheVehicleWhileOnAndIsAMissOnlyWithoutAHit()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			ALDAREX.CrowRedAttackReadyStateAnimatorBehaviour ready = ScriptableObject.CreateInstance<ALDAREX.CrowRedAttackReadyStateAnimatorBehaviour>();
			ALDAREX.ALDAREX_Crow crow = Crow<ALDAREX.CrowBeamAttack>(ALDAREX.CrowAttackType.Red, ready);
			ALDAREX.CrowBeamAttack beam = (ALDAREX.CrowBeamAttack)((ALDAREX.BaseCrowAttack[])Get(crow, "_attacks"))[0];
			ALDAREX.ALDAREX_BeamDamager damager = (ALDAREX.ALDAREX_BeamDamager)Get(beam, "_damager");
			Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			damager.tag = "Damager";
			Material material = new Material((Shader)null);
			Set(Get(beam, "_vehicleMaterialController"), "_material", material);
			ParticleSystem shock = (ParticleSystem)Get(Get(beam, "_shock"), "_particles");
			List<ALDAREX.CrowAttackType> misses = new List<ALDAREX.CrowAttackType>();
			crow.onMiss += misses.Add;
			crow.Init(false);

			for (int attack = 0; attack < 2; attack++)
			{
				Assert.True(EngineLoop.RunUntil(() => beam.isRunning, kDeltaTime, 400));
				// Aimed and waiting for the animator: no beam yet, however long it waits.
				EngineLoop.Run(480, kDeltaTime);
				Assert.False(damager.state);
				// The animator leaves the red attack's ready state.
				ready.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
				Assert.Equal(1f, material.GetFloat(Shader.PropertyToID("_Masked")));
				if (attack == 1)
				{
					// The beam sweeps over the rider's body: the damager and the body report the contact.
					RaceStage.Send(damager, "OnTriggerEnter2D", Body(vehicle));
					RaceStage.Send((Component)Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
					Assert.False(damager.state);
					Assert.True(shock.isPlaying);
				}
				Assert.True(EngineLoop.RunUntil(() => material.GetFloat(Shader.PropertyToID("_Masked")) == 0f, kDeltaTime, 300));
				Assert.False(damager.state);
				Assert.True(beam.isRunning);
				Assert.True(EngineLoop.RunUntil(() => !beam.isRunning, kDeltaTime, 300));
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Red }, misses);
				Assert.Equal(attack, vehicle.damage);
			}
		}

		// The blue attack: once the animator has left the blue attack's ready state the feathers fan out and are shot, all
		// armed. The first feather to meet the rider's body disarms them all. The attack ends when the feathers pass the
		// camera's recycler: a miss of the blue attack unless a feather hit.
		[Fact]
		public void TheFinalCrowsFeathersAreAMissOnlyWhenNoneHitsAndOneHitDisarmsThemAll()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			manager.worldBuilder.Init();
			ALDAREX.CrowBlueAttackReadyStateAnimatorBehaviour ready = ScriptableObject.CreateInstance<ALDAREX.CrowBlueAttackReadyStateAnimatorBehaviour>();
			ALDAREX.ALDAREX_Crow crow = Crow<ALDAREX.CrowFeathersAttack>(ALDAREX.CrowAttackType.Blue, ready);
			ALDAREX.CrowFeathersAttack feathers = (ALDAREX.CrowFeathersAttack)((ALDAREX.BaseCrowAttack[])Get(crow, "_attacks"))[0];
			// The feather prefab (its damager with its collider) and the three places each feather goes from and to.
			ALDAREX.ALDAREX_Feather prefab = RaceStage.Prefab<ALDAREX.ALDAREX_Feather>("Feather");
			Component prefabDamager = (Component)Get(prefab, "_damager");
			Set(prefabDamager, "_collider", prefabDamager.gameObject.AddComponent<BoxCollider2D>());
			prefabDamager.tag = "Damager";
			Set(feathers, "_featherPrefab", prefab);
			Transform places = (Transform)Get(feathers, "_relativeRoot");
			for (int i = 0; i < 3; i++)
			{
				RaceStage.Child<ALDAREX.ALDAREX_FeathersStartPlaceholder>(places, "Start" + i);
				RaceStage.Child<ALDAREX.ALDAREX_FeathersEndPlaceholder>(places, "End" + i);
			}
			RecyclerSlave recycler = (RecyclerSlave)Get(feathers, "_recycler");
			List<ALDAREX.CrowAttackType> misses = new List<ALDAREX.CrowAttackType>();
			crow.onMiss += misses.Add;
			crow.Init(false);
			ALDAREX.ALDAREX_FeatherDamager[] damagers = Array.ConvertAll((ALDAREX.ALDAREX_Feather[])Get(feathers, "_feathers"), f => (ALDAREX.ALDAREX_FeatherDamager)Get(f, "_damager"));
			Assert.Equal(3, damagers.Length);

			for (int attack = 0; attack < 2; attack++)
			{
				Assert.True(EngineLoop.RunUntil(() => feathers.isRunning, kDeltaTime, 400));
				EngineLoop.Run(120, kDeltaTime);
				Assert.All(damagers, d => Assert.False(d.state));
				// The animator leaves the blue attack's ready state: the feathers fan out and are shot.
				ready.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => Array.TrueForAll(damagers, d => d.state), kDeltaTime, 600));
				Assert.True(recycler.state);
				if (attack == 1)
				{
					// The second feather meets the rider's body, which takes the hit.
					RaceStage.Send(damagers[1], "OnTriggerEnter2D", Body(vehicle));
					RaceStage.Send((Component)Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", damagers[1].GetComponent<Collider2D>());
					Assert.All(damagers, d => Assert.False(d.state));
				}
				// The feathers pass the camera's recycler.
				GameObject master = new GameObject("Recycler");
				master.AddComponent<BoxCollider2D>();
				RaceStage.Send(master.AddComponent<RecyclerMaster>(), "OnTriggerEnter2D", recycler.trigger);
				Assert.False(feathers.isRunning);
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Blue }, misses);
				Assert.Equal(attack, vehicle.damage);
			}
		}

		// The green attack: once the animator has left the green attack's ready state the crow strikes the ground, but not
		// while the rider is in the air; after the ground hit state the wave runs back along the ground with its damager,
		// and the attack stops after its delay: a miss of the green attack unless the wave met the rider's body.
		[Fact]
		public void TheFinalCrowsHitWaveWaitsForTheRiderToLandAndIsAMissOnlyWithoutAHit()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			manager.worldBuilder.Init();
			ALDAREX.CrowGreenAttackReadyStateAnimatorBehaviour ready = ScriptableObject.CreateInstance<ALDAREX.CrowGreenAttackReadyStateAnimatorBehaviour>();
			ALDAREX.CrowGreenAttackGroundHitStateAnimatorBehaviour groundHit = ScriptableObject.CreateInstance<ALDAREX.CrowGreenAttackGroundHitStateAnimatorBehaviour>();
			ALDAREX.ALDAREX_Crow crow = Crow<ALDAREX.CrowHitWaveAttack>(ALDAREX.CrowAttackType.Green, ready, groundHit);
			ALDAREX.CrowHitWaveAttack wave = (ALDAREX.CrowHitWaveAttack)((ALDAREX.BaseCrowAttack[])Get(crow, "_attacks"))[0];
			Set(wave, "_piecePrefab", RaceStage.Prefab<ALDAREX.ALDAREX_HitWavePiece>("WavePiece"));
			ALDAREX.ALDAREX_HitWaveDamager damager = (ALDAREX.ALDAREX_HitWaveDamager)Get(wave, "_damager");
			Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			damager.tag = "Damager";
			List<ALDAREX.CrowAttackType> misses = new List<ALDAREX.CrowAttackType>();
			crow.onMiss += misses.Add;
			crow.Init(false);

			for (int attack = 0; attack < 2; attack++)
			{
				Assert.True(EngineLoop.RunUntil(() => wave.isRunning, kDeltaTime, 400));
				// The rider is in the air (its ground reporters report leaving the ground) when the animator leaves the ready
				// state: the crow holds its strike, and a ground hit state now is not the strike.
				RaceStage.Send(vehicle, "OnExitRidableSurface");
				Assert.True(vehicle.condition.isInAir);
				ready.OnStateExit(crow.animator, default, 0);
				EngineLoop.Run(30, kDeltaTime);
				groundHit.OnStateExit(crow.animator, default, 0);
				EngineLoop.Run(300, kDeltaTime);
				Assert.True(wave.isRunning);
				// Landed: the strike; the ground hit state sends the wave, its damager armed as it starts along it.
				RaceStage.Send(vehicle, "OnEnterRidableSurface");
				EngineLoop.Step(kDeltaTime);
				groundHit.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
				if (attack == 1)
				{
					RaceStage.Send(damager, "OnTriggerEnter2D", Body(vehicle));
					RaceStage.Send((Component)Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
					Assert.False(damager.state);
				}
				Assert.True(EngineLoop.RunUntil(() => !wave.isRunning, kDeltaTime, 300));
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Green }, misses);
				Assert.Equal(attack, vehicle.damage);
			}
		}

		// The pink attack: once the animator has left the pink attack's ready state the effects play in a row along the
		// spawn line; as each effect's animation ends, the generator sets the obstacle its config holds for the effect's type
		// where the effect was, the pass trigger on the last only. The attack stops after its delay: a miss of the pink
		// attack unless a failed pass came meanwhile (the rider's body broke a box). The boxes' drop to the ground rests on
		// a raycast and is not looked at.
		[Fact]
		public void TheFinalCrowsSpawnedBoxesStandWhereTheEffectsEndedAndAreAMissOnlyWithoutAFailedPass()
		{
			KCR_Manager manager = RaceStage.Scene();
			BaseVehicleController vehicle = RaceVehicle(manager);
			manager.worldBuilder.Init();
			ALDAREX.CrowPinkAttackReadyStateAnimatorBehaviour ready = ScriptableObject.CreateInstance<ALDAREX.CrowPinkAttackReadyStateAnimatorBehaviour>();
			ALDAREX.ALDAREX_Crow crow = Crow<ALDAREX.CrowSpawningAttack>(ALDAREX.CrowAttackType.Pink, ready);
			ALDAREX.CrowSpawningAttack spawning = (ALDAREX.CrowSpawningAttack)((ALDAREX.BaseCrowAttack[])Get(crow, "_attacks"))[0];
			// Three spawns a unit apart along a level line.
			ALDAREX.CrowSpawningAttack.Attack pattern = ALDAREX.CrowSpawningAttack.Attack.Default;
			pattern.countRange = new IntRange(3, 3);
			Set(Get(spawning, "_attacks"), "_list", new[] { pattern });
			Set(spawning, "_spawnStep", 1f);
			((Transform)Get(spawning, "_spawnPoint")).localPosition = new Vector3(2f, 3f, 0f);
			((Transform)Get(spawning, "_spawnEndPoint")).localPosition = new Vector3(9f, 3f, 0f);
			// The box effect in the effects asset; the generator's config for the box (its pass trigger, its collider).
			ALDAREX.CrowSpawningObstacleEffect effect = RaceStage.Prefab<ALDAREX.CrowSpawningObstacleEffect>("BoxEffect");
			Set(effect, "_spawningType", new ALDAREX.CrowSpawningObstacleTypeStableEnum { value = ALDAREX.CrowSpawningObstacleType.Box });
			ScriptableObject effects = (ScriptableObject)Get(spawning, "_effectsContainer");
			Set(Get(effects, "_effects"), "_list", new[] { effect });
			RaceStage.Enable(effects);
			ALDAREX.CrowSpawningRandomBoxObstacle box = RaceStage.Prefab<ALDAREX.CrowSpawningRandomBoxObstacle>("Box");
			Set(box, "_spawningType", new ALDAREX.CrowSpawningObstacleTypeStableEnum { value = ALDAREX.CrowSpawningObstacleType.Box });
			ALDAREX.ALDAREX_ObstacleGenerator generator = new GameObject("Obstacles").AddComponent<ALDAREX.ALDAREX_ObstacleGenerator>();
			ObstacleConfig config = new ObstacleConfig();
			Set(config, "_obstacle", box);
			Set(config, "_pathGenerator", manager.worldBuilder.surfacePathGenerator);
			Set(config, "_parent", generator.transform);
			Set(config, "_poolSize", 6);
			ObstacleConfigList configs = new ObstacleConfigList();
			Set(configs, "_list", new[] { config });
			Set(generator, "_configsList", configs);
			generator.Init();
			Set(crow, "_obstacleGenerator", generator);
			List<ALDAREX.CrowAttackType> misses = new List<ALDAREX.CrowAttackType>();
			crow.onMiss += misses.Add;
			List<BaseObstacle> spawned = new List<BaseObstacle>();
			generator.onSpawn += spawned.Add;
			crow.Init(false);
			Func<ALDAREX.CrowSpawningObstacleEffect[]> playing = ((Transform)Get(spawning, "_spawnRoot")).GetComponentsInChildren<ALDAREX.CrowSpawningObstacleEffect>;

			for (int attack = 0; attack < 2; attack++)
			{
				Assert.True(EngineLoop.RunUntil(() => spawning.isRunning, kDeltaTime, 400));
				EngineLoop.Run(120, kDeltaTime);
				Assert.Empty(playing());
				// The animator leaves the pink attack's ready state: the effects play one after another.
				ready.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => playing().Length == 3, kDeltaTime, 120));
				ALDAREX.CrowSpawningObstacleEffect[] played = playing();
				Array.Sort(played, (a, b) => a.position.x.CompareTo(b.position.x));
				Assert.Equal(new[] { 2f, 3f, 4f }, Array.ConvertAll(played, e => e.transform.localPosition.x));
				EngineLoop.Run(120, kDeltaTime);
				Assert.Equal(3 * attack, spawned.Count);
				// Each effect's animation ends (its end event): a box where it was.
				Array.ForEach(played, e => RaceStage.Send(e, "AnimEvent_OnEnd"));
				EngineLoop.Step(kDeltaTime);
				BaseObstacle[] boxes = spawned.GetRange(3 * attack, 3).ToArray();
				Assert.Equal(Array.ConvertAll(played, e => e.position.x), Array.ConvertAll(boxes, b => b.transform.position.x));
				Assert.Equal(new[] { false, false, true }, Array.ConvertAll(boxes, b => ((BaseObstaclePassTrigger)Get(b, "_passTrigger")).state));
				if (attack == 1)
				{
					// The rider's body breaks the last box, then leaves its pass trigger.
					RaceStage.Send(boxes[2], "OnTriggerEnter2D", Body(vehicle));
					GameObject pass = new GameObject("VehiclePassTrigger") { tag = "VehiclePassTrigger" };
					RaceStage.Send(((BaseObstaclePassTrigger)Get(boxes[2], "_passTrigger")).exit, "OnTriggerExit2D", pass.AddComponent<BoxCollider2D>());
				}
				Assert.True(EngineLoop.RunUntil(() => !spawning.isRunning, kDeltaTime, 300));
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Pink }, misses);
			}
		}

		// The final crow as the ALDAREX scene holds it, with one attack of type T (its fields filled) and the eye of its colour;
		// its animator's controller lists the given state behaviours.
		private static ALDAREX.ALDAREX_Crow Crow<T>(ALDAREX.CrowAttackType type, params StateMachineBehaviour[] behaviours) where T : ALDAREX.BaseCrowAttack
		{
			GameObject root = new GameObject("Crow");
			root.SetActive(false);
			Animator animator = root.AddComponent<Animator>();
			animator.runtimeAnimatorController = new RuntimeAnimatorController();
			((List<StateMachineBehaviour>)Get(animator.runtimeAnimatorController, "behaviours")).AddRange(behaviours);
			ALDAREX.ALDAREX_Crow crow = root.AddComponent<ALDAREX.ALDAREX_Crow>();
			ALDAREX.ALDAREX_CrowEye eye = RaceStage.Child<ALDAREX.ALDAREX_CrowEye>(root.transform, "Eye");
			Set(eye, "_type", new ALDAREX.CrowAttackTypeStableEnum { value = type });
			Set(crow, "_animator", animator);
			Set(crow, "_eyes", new[] { eye });
			Set(crow, "_attacks", new ALDAREX.BaseCrowAttack[] { RaceStage.Child<T>(root.transform, "Attack", 1) });
			RaceStage.Fill(crow, root.transform, 2);
			root.SetActive(true);
			return crow;
		}

		// ---- RMB: the eye boss ----

		// During the eye boss's intro the power-up generator is in single mode: nothing comes until the manager allows
		// manual generation, then one salt at a time; the next comes only once the salt out is used (the stash reports
		// it) or refused (the bag's shuffle hands it back). In auto mode it draws from the stash as usual races do.
		[Fact]
		public void TheEyeBossStageHandsOutOneSaltAtATimeUntilItIsUsedOrRefused()
		{
			GameObject holder = new GameObject("Modificators");
			UsualModificatorStash stash = holder.AddComponent<UsualModificatorStash>();
			RMB_ModificatorGenerator generator = holder.AddComponent<RMB_ModificatorGenerator>();
			Set(generator, "_stash", stash);
			generator.Init();
			Assert.False(generator.canGenerate);

			// As RMB_Manager's intro does once its start dialogue is over.
			generator.mode = RMB_ModificatorGenerator.Mode.Single;
			generator.allowManualGeneration = true;
			Assert.True(generator.canGenerate);
			Assert.Equal(ModificatorName.Salt, generator.Generate());
			Assert.False(generator.canGenerate);
			generator.Refuse(ModificatorName.Salt);
			Assert.True(generator.canGenerate);
			Assert.Equal(ModificatorName.Salt, generator.Generate());
			Assert.False(generator.canGenerate);
			generator.Use(ModificatorName.Salt);
			Assert.True(generator.canGenerate);

			// After the intro: the usual draw, from a stash the slot left empty.
			generator.mode = RMB_ModificatorGenerator.Mode.Auto;
			Assert.False(generator.canGenerate);
		}

		// ---- Shared set-up ----

		// The race scene's vehicle, loaded and handed to its manager as the race's start does; the scene's obstacle generator.
		private static BaseVehicleController RaceVehicle(KCR_Manager manager)
		{
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			Set(manager, "_vehicle", vehicle);
			Set(manager.worldBuilder, "_obstacleGenerator", RaceStage.Child<ObstacleGenerator>(manager.worldBuilder.transform, "Obstacles", 2));
			return vehicle;
		}

		// A collider on the road, tagged as its prefab is, holding T.
		private static Collider2D Tagged<T>(string tag) where T : Component
		{
			GameObject gameObject = new GameObject(typeof(T).Name) { tag = tag };
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			RaceStage.Fill(gameObject.AddComponent<T>(), gameObject.transform, 2);
			return collider;
		}

		// The vehicle's body collider, tagged as its prefab holds it.
		private static Collider2D Body(BaseVehicleController vehicle)
		{
			Component body = (Component)Get(vehicle, "_bodyTrigger");
			body.tag = "VehicleBody";
			return body.GetComponent<Collider2D>() ?? body.gameObject.AddComponent<BoxCollider2D>();
		}
	}
}
