// Boss races: the rules of the bosses' attacks left by BossRaceTests, BossAttackTests and BossTornadoTests, on the boss
// scenes the start builds; the contacts are the stand-in's physics meeting the parts the test lays on the car's body.
using System;
using System.Collections.Generic;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossRuleTests : SaveFolderTest
	{
		private const float kDeltaTime = BossScenes.kDeltaTime;
		private static readonly int kHeadTurned = Animator.StringToHash("IsHeadTurned");
		private static readonly int kTongueShown = Animator.StringToHash("IsTongueShown");

		// ---- KCB: the giant ----

		// The giant takes a pierce trigger only once it walks beside the rider (not while approaching). The attack stops the
		// obstacles and shows the tongue; once the animator is in the tongue's idle state it strikes ahead of the vehicle after
		// its delay. Its clip's end hides it: a miss unless the tongue's damager touched the vehicle's body (which the vehicle's
		// damage handler takes as a hit); either way the obstacles come back.
		[Fact]
		public void TheGiantsPierceTongueIsAMissOnlyWhenItsDamagerNeverTouchedTheVehicle()
		{
			KCB_Manager manager = BossRuleTests.Boss<KCB_Manager>(SceneName.KCB, "kc", true);
			// The intro stopped before its reveal: the test reveals the giant behind the rider as the intro does.
			manager.StopAllCoroutines();
			GiantBoss giant = (GiantBoss)Get(manager, "_boss");
			BaseVehicleController vehicle = manager.vehicle;
			GiantPierceTongue tongue = (GiantPierceTongue)Get(giant, "_pierceTongue");
			GiantTongueDamager damager = (GiantTongueDamager)Get(tongue, "_damager");
			Animator animator = (Animator)Get(giant, "_animator");
			ObstacleGenerator obstacles = manager.worldBuilder.obstacleGenerator;
			int tongues = 0, misses = 0;
			giant.onTongue += () => tongues++;
			giant.onMiss += () => misses++;

			// Revealed behind the rider: still approaching, the trigger is let pass.
			giant.RevealBehind();
			BossRuleTests.Trigger(manager, GiantBaseTongue.Type.Pierce);
			Assert.Equal(0, tongues);
			Assert.True(animator.GetBool(kHeadTurned));
			// Revealed close (as the later runs do), beside the rider it walks on (its head no longer turned back): now the
			// triggers count.
			giant.RevealClose();
			Assert.True(EngineLoop.RunUntil(() => !animator.GetBool(kHeadTurned), kDeltaTime, 600));

			for (int attack = 0; attack < 2; attack++)
			{
				BossRuleTests.Trigger(manager, GiantBaseTongue.Type.Pierce);
				Assert.Equal(attack + 1, tongues);
				Assert.False(obstacles.enabled);
				Assert.True(animator.GetBool(kTongueShown));
				Assert.True(EngineLoop.RunUntil(() => tongue.wait.keepWaiting, kDeltaTime, 120));
				Assert.True(tongue.transform.position.x > vehicle.transform.position.x);
				Assert.True(damager.state);
				if (attack == 0)
				{
					// The first tongue pierces out of the rider's way.
					damager.transform.position += new Vector3(0f, 100f, 0f);
				}
				else
				{
					// The second tongue reaches the vehicle's body.
					BossRuleTests.Touch(damager, vehicle);
					Assert.False(damager.state);
				}
				// The attack clip's end event hides it.
				Assert.True(EngineLoop.RunUntil(() => !animator.GetBool(kTongueShown), kDeltaTime, 120));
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
			KCB_Manager manager = BossRuleTests.Boss<KCB_Manager>(SceneName.KCB, "kc", true);
			GiantBoss giant = (GiantBoss)Get(manager, "_boss");
			GiantSpankTongue tongue = (GiantSpankTongue)Get(giant, "_spankTongue");
			Animator animator = (Animator)Get(giant, "_animator");
			ObstacleGenerator obstacles = manager.worldBuilder.obstacleGenerator;
			int cunnings = 0, misses = 0;
			giant.onCunning += () => cunnings++;
			giant.onMiss += () => misses++;
			// The tongue strikes out of the rider's way.
			((Component)Get(tongue, "_damager")).transform.position += new Vector3(0f, 100f, 0f);
			// The intro stopped: the giant revealed behind the rider and then close beside it, as the intro and later runs do.
			manager.StopAllCoroutines();
			giant.RevealBehind();
			BossRuleTests.Frames(1);
			giant.RevealClose();
			Assert.True(EngineLoop.RunUntil(() => !animator.GetBool(kHeadTurned), kDeltaTime, 600));

			BossRuleTests.Trigger(manager, GiantBaseTongue.Type.Spank);
			Assert.Equal(1, cunnings);
			Assert.False(obstacles.enabled);
			// It falls back out of sight behind the camera's left edge; the rider drives on (the camera follows), the edge
			// passes the giant: there the tongue strikes.
			Assert.True(EngineLoop.RunUntil(() => tongue.wait.keepWaiting, kDeltaTime, 1200));
			Assert.True(giant.transform.position.x < manager.camera.anchors[WunderCamera.Anchor.Left].x);
			Assert.True(((GiantTongueDamager)Get(tongue, "_damager")).state);
			Assert.True(EngineLoop.RunUntil(() => obstacles.enabled, kDeltaTime, 300));

			// The tongue's animator leaves its spank state.
			Assert.True(EngineLoop.RunUntil(() => misses == 1, kDeltaTime, 300));
			Assert.False(animator.GetBool(Animator.StringToHash("IsCunning")));
			Assert.True(animator.GetBool(kHeadTurned));
		}

		// The rider's body reaching one of the giant's attack triggers on the road: a copy of the trigger KCB's obstacle
		// generator lays, of the given kind (the start's are all of the first), spawned on the body.
		private static void Trigger(BaseRaceManager manager, GiantBaseTongue.Type type)
		{
			ObstacleConfig config = ((ObstacleConfig[])Get(Get(manager.worldBuilder.obstacleGenerator, "_configsList"), "_list"))[0];
			GiantBossAttackTrigger trigger = (GiantBossAttackTrigger)Object.Instantiate(config.obstacle);
			Set(trigger, "_type", type);
			trigger.OnInstantiate();
			trigger.OnSpawn(BossRuleTests.Body(manager.vehicle).transform.position);
			BossRuleTests.Frames(1);
		}

		// ---- NFB: Chuchunya ----

		// Chuchunya attacks at an attack trigger it sees only while the attack probability of the current stretch is above
		// zero; each distance marker it sees moves on to the next stretch's probability. The attack comes after its
		// scream, with its damager on; it calms down on its own when the attack runs out (no hit), or at once when it
		// meets the rider's body (the vehicle's damage handler takes the damager's hit). At the last marker it hides.
		[Fact]
		public void ChuchunyaAttacksOnlyOnAStretchWithAChanceAndCalmsDownOnAHitOrWhenTheAttackRunsOut()
		{
			NFB_Manager manager = BossRuleTests.Boss<NFB_Manager>(SceneName.NFB, "nf", false);
			// The race's run stopped: its generators stay off, the test lays each trigger and marker.
			manager.StopAllCoroutines();
			BaseVehicleController vehicle = manager.vehicle;
			ChuchunyaController boss = (ChuchunyaController)Get(manager, "_chuchunya");
			ChuchunyaDamager damager = (ChuchunyaDamager)Get(boss, "_damager");
			Component vision = (Component)Get(boss, "_visionTrigger");
			// A road whose first stretch is calm (the start's NFB has one stretch, its chance one).
			Set(boss, "_attackProbabilities", new[] { 0f, 1f, 1f });
			List<ChuchunyaController.State> states = new List<ChuchunyaController.State>();
			boss.onStateChanged += (from, to) => states.Add(to);
			// Out of the intro, it runs 5 s after the race's start.
			Assert.True(EngineLoop.RunUntil(() => states.Contains(ChuchunyaController.State.Normal), kDeltaTime, 400));

			// The first stretch's chance is zero: no attack.
			BossRuleTests.Lay<ChuchunyaAttackTrigger>(manager.worldBuilder.obstacleGenerator, vision);
			BossRuleTests.Frames(1);
			BossRuleTests.Frames(60);
			Assert.Equal(new[] { ChuchunyaController.State.Normal }, states);

			// Past a marker (the first of three) the chance is one: the scream first, then the attack, from far behind the
			// rider, until it runs out.
			BossRuleTests.Pass((Component)Get(manager, "_markerGenerator"), vision, 0);
			BossRuleTests.Lay<ChuchunyaAttackTrigger>(manager.worldBuilder.obstacleGenerator, vision);
			BossRuleTests.Frames(1);
			Assert.Equal(ChuchunyaController.State.PreAttack, states[states.Count - 1]);
			Rigidbody2D body = (Rigidbody2D)Get(boss, "_body");
			body.position -= new Vector2(30f, 0f);
			boss.transform.position = body.position;
			Assert.False(damager.state);
			Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
			Assert.Equal(ChuchunyaController.State.Attack, states[states.Count - 1]);
			Assert.True(EngineLoop.RunUntil(() => !damager.state, kDeltaTime, 400));
			Assert.Equal(ChuchunyaController.State.CalmDownNoHit, states[states.Count - 1]);

			// The next attack reaches the rider: calmed down at once, after a hit.
			BossRuleTests.Frames(60);
			BossRuleTests.Lay<ChuchunyaAttackTrigger>(manager.worldBuilder.obstacleGenerator, vision);
			BossRuleTests.Frames(1);
			Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
			// The damager brought where the boss's lunge (fast: a unit a frame) carries it onto the body at the next step.
			Vector2 lunge = ((Rigidbody2D)Get(boss, "_body")).velocity * Time.fixedDeltaTime;
			damager.transform.position = (Vector2)BossRuleTests.Body(vehicle).transform.position - lunge;
			BossRuleTests.Frames(1);
			// Its car trigger meets the body too (the stand-in's contact reaches the damager only: this one is sent).
			BossScenes.Send((Component)Get(boss, "_vehicleTrigger"), "OnTriggerEnter2D", BossRuleTests.Body(vehicle));
			Assert.Equal(ChuchunyaController.State.CalmDownAfterHit, states[states.Count - 1]);
			Assert.False(damager.state);
			Assert.Equal(1, vehicle.damage);

			// The last marker: it hides.
			BossRuleTests.Pass((Component)Get(manager, "_markerGenerator"), vision, 2);
			Assert.Equal(ChuchunyaController.State.Hide, states[states.Count - 1]);
		}

		// A copy of the part the scene's generator lays (its first config's), spawned where the given collider is (met at the
		// next step).
		private static T Lay<T>(Component generator, Component at) where T : Component
		{
			object config = ((Array)Get(Get(generator, generator is ObstacleGenerator ? "_configsList" : "_configs"), "_list")).GetValue(0);
			Component prefab = (Component)Get(config, generator is ObstacleGenerator ? "_obstacle" : "_marker");
			T part = Object.Instantiate(prefab).GetComponent<T>();
			part.transform.position = at.transform.position;
			return part;
		}

		// A distance marker the scene's generator lays, the index-th of three, spawned where the collider is and met.
		private static void Pass(Component generator, Component at, int index)
		{
			SimpleDistanceMarker marker = BossRuleTests.Lay<SimpleDistanceMarker>(generator, at);
			marker.Init(index, 3);
			marker.Spawn(at.transform.position, 0f);
			BossRuleTests.Frames(1);
		}

		// ---- GFB: the bear's machine ----

		// A totem, hedgehogs or a blast reaching the bear's obstacle hit trigger hurts it only while it takes part in the
		// race: not while passive (its reveal), and of the damagers only those three kinds. Once the rider crashes the bear
		// retreats and takes no more hits. (The test plays the damagers' contacts.)
		[Fact]
		public void TheBearIsHurtByTotemsOnlyWhileActiveAndNotOnceItRetreats()
		{
			GFB_Manager manager = BossRuleTests.Boss<GFB_Manager>(SceneName.GFB, "gf", false);
			GFB_BearBoss bear = (GFB_BearBoss)Get(manager, "_boss");
			Component hitTrigger = (Component)Get(bear, "_obstacleHitTrigger");
			int hits = 0;
			bear.onHit += () => hits++;
			// GFB's main stage reveals it passive, then (its dialogue over) active.
			Assert.True(EngineLoop.RunUntil(() => bear.gameObject.activeSelf, kDeltaTime, 600));
			Assert.Equal(GFB_BearBossHelper.State.Passive, (GFB_BearBossHelper.State)Get(bear, "_state"));
			BossScenes.Send(hitTrigger, "OnTriggerEnter2D", BossRuleTests.Damager<GFB_TotemObstacle>());
			Assert.Equal(0, hits);
			Assert.True(EngineLoop.RunUntil(() => (GFB_BearBossHelper.State)Get(bear, "_state") == GFB_BearBossHelper.State.Active, kDeltaTime, 1200));
			BossScenes.Send(hitTrigger, "OnTriggerEnter2D", BossRuleTests.Damager<Obstacles.RockInternal.RockDamager>());
			Assert.Equal(0, hits);
			BossScenes.Send(hitTrigger, "OnTriggerEnter2D", BossRuleTests.Damager<GFB_TotemObstacle>());
			Assert.Equal(1, hits);

			// The rider crashes (the car's animator's crash event; the stand-in's animator has no transitions: the test sends it).
			BossScenes.Send(manager.vehicle, "AnimEvent_Crash");
			Assert.Equal(VehicleState.Crashed, manager.vehicle.state);
			BossScenes.Send(hitTrigger, "OnTriggerEnter2D", BossRuleTests.Damager<GFB_TotemObstacle>());
			Assert.Equal(1, hits);
		}

		// The dipper drops only when it is up (or half up); each drop starts the miss watch, which reports a miss once the
		// hit wave's time and a short delay are over, unless the dipper or its hit wave met the rider's body meanwhile.
		[Fact]
		public void TheBearsDipperDropIsAMissUnlessTheDipperOrItsWaveHitsTheRider()
		{
			GFB_Manager manager = BossRuleTests.Boss<GFB_Manager>(SceneName.GFB, "gf", false);
			GFB_BearBoss bear = (GFB_BearBoss)Get(manager, "_boss");
			BaseVehicleController vehicle = manager.vehicle;
			GFB_Dipper dipper = (GFB_Dipper)Get(bear, "_dipper");
			GFB_BearBossMissDetector watch = (GFB_BearBossMissDetector)Get(dipper, "_missDetector");
			int misses = 0;
			watch.onMiss += () => misses++;
			// Revealed by the main stage, which is then stopped: the bear stays passive, the test lifts and drops the dipper.
			Assert.True(EngineLoop.RunUntil(() => bear.gameObject.activeSelf, kDeltaTime, 600));
			Assert.Equal(GFB_BearBossHelper.State.Passive, (GFB_BearBossHelper.State)Get(bear, "_state"));
			((MonoBehaviour)Get(manager, "_mainStageController")).StopAllCoroutines();

			// Down: nothing to drop.
			Assert.False(dipper.Drop());
			BossRuleTests.Frames(120);
			Assert.Equal(0, misses);

			// Lifted (its clip's end event: up). Dropped onto nothing: a miss.
			dipper.Lift();
			Assert.True(EngineLoop.RunUntil(() => dipper.Drop(), kDeltaTime, 120));
			BossRuleTests.Frames(30);
			Assert.Equal(0, misses);
			Assert.True(EngineLoop.RunUntil(() => misses == 1, kDeltaTime, 120));

			// Dropped again onto the rider, then the wave reaches the rider after a drop: no miss either time.
			foreach (string damager in new[] { "_dipperDamager", "_hitWave" })
			{
				dipper.Lift();
				Assert.True(EngineLoop.RunUntil(() => dipper.state == GFB_BearBossHelper.Dipper.Up, kDeltaTime, 120));
				Component hit = (Component)Get(watch, damager);
				if (hit is GFB_HitWave)
				{
					// The drop sends the wave from under the rider's body.
					hit.transform.position = BossRuleTests.Body(vehicle).transform.position;
				}
				Assert.True(dipper.Drop());
				if (hit is GFB_DipperDamager)
				{
					BossRuleTests.Touch(hit, vehicle);
				}
				BossRuleTests.Frames(180);
				Assert.Equal(1, misses);
			}
		}

		// ---- STB: the tornado's obstacles ----

		// A mole that has surfaced and is met by the tornado's hit trigger is knocked down: its damager is off, so the rider
		// drives over it unhurt, and its boss trigger is spent; the mole's next run arms the boss trigger again. (The test
		// builds one mole, run twice, and plays the hit trigger's contact: the start's moles come at random along the road.)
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
				BossScenes.Send(bossTrigger, "OnTriggerEnter2D", tornadoTrigger);
				Assert.False(damager.enabled);
				Assert.False(((TornadoBossObstacles.STB_ObstacleBossTrigger)bossTrigger).state);
			}
		}

		// A totem met by the tornado's hit trigger collapses whole: every stacked part falls, and its collider and pass
		// trigger go off (the road is free and the totem is not counted as passed); a totem is smashed once. (The test builds
		// one on its road and plays the hit trigger's contact twice: the start's totems come at random along the road.)
		[Fact]
		public void TheTornadoCollapsesAWholeTotemAndFreesTheRoad()
		{
			BossRuleTests.Boss<STB_Manager>(SceneName.STB, "st", false);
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
			BossScenes.Send(bossTrigger, "OnTriggerEnter2D", tornado.AddComponent<BoxCollider2D>());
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
			ALDAREX_Manager manager = BossRuleTests.Boss<ALDAREX_Manager>(SceneName.ALDAREX, "fb", false);
			BaseVehicleController vehicle = manager.vehicle;
			ALDAREX.ALDAREX_Crow crow = ((ALDAREX.CommonData)Get(manager, "_commonData")).crow;
			ALDAREX.CrowBeamAttack beam = (ALDAREX.CrowBeamAttack)((ALDAREX.BaseCrowAttack[])Get(crow, "_attacks"))[0];
			ALDAREX.ALDAREX_BeamDamager damager = (ALDAREX.ALDAREX_BeamDamager)Get(beam, "_damager");
			Material material = (Material)Get(Get(beam, "_vehicleMaterialController"), "_material");
			ParticleSystem shock = (ParticleSystem)Get(Get(beam, "_shock"), "_particles");
			List<ALDAREX.CrowAttackType> misses = new List<ALDAREX.CrowAttackType>();
			crow.onMiss += misses.Add;

			for (int attack = 0; attack < 2; attack++)
			{
				Assert.True(EngineLoop.RunUntil(() => beam.isRunning, kDeltaTime, 600));
				// Aimed, the animator in the red attack's ready state: no beam yet. The first beam sweeps above the rider.
				Assert.False(damager.state);
				damager.transform.localPosition = new Vector3(0f, attack == 0 ? 100f : 0f, 0f);
				// The animator leaves the ready state (its clip over).
				Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 900));
				Assert.Equal(1f, material.GetFloat(Shader.PropertyToID("_Masked")));
				if (attack == 1)
				{
					// The beam sweeps over the rider's body.
					BossRuleTests.Touch(damager, vehicle);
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
			BaseVehicleController vehicle = BossRuleTests.Final(out ALDAREX_Manager manager);
			int damage = vehicle.damage;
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
				BossRuleTests.Frames(120);
				Assert.All(damagers, d => Assert.False(d.state));
				// The animator leaves the blue attack's ready state: the feathers fan out and are shot.
				ready.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => Array.TrueForAll(damagers, d => d.state), kDeltaTime, 600));
				Assert.True(recycler.state);
				if (attack == 1)
				{
					// The second feather meets the rider's body, which takes the hit.
					BossRuleTests.Touch(damagers[1], vehicle);
					Assert.All(damagers, d => Assert.False(d.state));
				}
				// The feathers pass the camera's recycler (ALDAREX's camera holds none: its contact is sent).
				GameObject master = new GameObject("Recycler");
				master.AddComponent<BoxCollider2D>();
				BossScenes.Send(master.AddComponent<RecyclerMaster>(), "OnTriggerEnter2D", recycler.trigger);
				Assert.False(feathers.isRunning);
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Blue }, misses);
				Assert.Equal(damage + attack, vehicle.damage);
			}
		}

		// The green attack: once the animator has left the green attack's ready state the crow strikes the ground, but not
		// while the rider is in the air; after the ground hit state the wave runs back along the ground with its damager,
		// and the attack stops after its delay: a miss of the green attack unless the wave met the rider's body.
		[Fact]
		public void TheFinalCrowsHitWaveWaitsForTheRiderToLandAndIsAMissOnlyWithoutAHit()
		{
			BaseVehicleController vehicle = BossRuleTests.Final(out ALDAREX_Manager manager);
			int damage = vehicle.damage;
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
				// The rider is in the air (its ground reporters' report sent: a real jump lands before the crow's wait is over) when the animator leaves the ready
				// state: the crow holds its strike, and a ground hit state now is not the strike.
				BossScenes.Send(vehicle, "OnExitRidableSurface");
				Assert.True(vehicle.condition.isInAir);
				ready.OnStateExit(crow.animator, default, 0);
				BossRuleTests.Frames(30);
				groundHit.OnStateExit(crow.animator, default, 0);
				BossRuleTests.Frames(300);
				Assert.True(wave.isRunning);
				// Landed: the strike; the ground hit state sends the wave, its damager armed as it starts along it.
				BossScenes.Send(vehicle, "OnEnterRidableSurface");
				BossRuleTests.Frames(1);
				groundHit.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => damager.state, kDeltaTime, 60));
				if (attack == 1)
				{
					BossRuleTests.Touch(damager, vehicle);
					Assert.False(damager.state);
				}
				Assert.True(EngineLoop.RunUntil(() => !wave.isRunning, kDeltaTime, 300));
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Green }, misses);
				Assert.Equal(damage + attack, vehicle.damage);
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
			BaseVehicleController vehicle = BossRuleTests.Final(out ALDAREX_Manager manager);
			int damage = vehicle.damage;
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
				BossRuleTests.Frames(120);
				Assert.Empty(playing());
				// The animator leaves the pink attack's ready state: the effects play one after another.
				ready.OnStateExit(crow.animator, default, 0);
				Assert.True(EngineLoop.RunUntil(() => playing().Length == 3, kDeltaTime, 120));
				ALDAREX.CrowSpawningObstacleEffect[] played = playing();
				Array.Sort(played, (a, b) => a.position.x.CompareTo(b.position.x));
				Assert.Equal(new[] { 2f, 3f, 4f }, Array.ConvertAll(played, e => e.transform.localPosition.x));
				BossRuleTests.Frames(120);
				Assert.Equal(3 * attack, spawned.Count);
				// Each effect's animation ends (its end event): a box where it was.
				Array.ForEach(played, e => BossScenes.Send(e, "AnimEvent_OnEnd"));
				BossRuleTests.Frames(1);
				BaseObstacle[] boxes = spawned.GetRange(3 * attack, 3).ToArray();
				Assert.Equal(Array.ConvertAll(played, e => e.position.x), Array.ConvertAll(boxes, b => b.transform.position.x));
				Assert.Equal(new[] { false, false, true }, Array.ConvertAll(boxes, b => ((BaseObstaclePassTrigger)Get(b, "_passTrigger")).state));
				if (attack == 1)
				{
					// The rider's body breaks the last box, then the car's pass trigger leaves the box's (the box taken off the car).
					BossRuleTests.Touch(boxes[2], vehicle);
					boxes[2].transform.position += new Vector3(0f, 100f, 0f);
					BossRuleTests.Frames(1);
				}
				Assert.True(EngineLoop.RunUntil(() => !spawning.isRunning, kDeltaTime, 300));
				Assert.Equal(new[] { ALDAREX.CrowAttackType.Pink }, misses);
			}
		}

		// The ALDAREX scene from the start, its crow stopped (the start's crow attacks with its red beam only): the test's crow,
		// built with the one attack it looks at, attacks the rider beside it.
		private static BaseVehicleController Final(out ALDAREX_Manager manager)
		{
			manager = BossRuleTests.Boss<ALDAREX_Manager>(SceneName.ALDAREX, "fb", false);
			((ALDAREX.CommonData)Get(manager, "_commonData")).crow.Stop();
			return manager.vehicle;
		}

		// The final crow built by hand, with one attack of type T (its fields filled) and the eye of its colour;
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

		// During the eye boss's intro the power-up generator is in single mode: nothing comes until the intro allows manual
		// generation, then one salt at a time; the next comes only once the salt out is used (the stash reports it) or
		// refused (the bag's shuffle hands it back). In auto mode it draws from the stash as usual races do.
		[Fact]
		public void TheEyeBossStageHandsOutOneSaltAtATimeUntilItIsUsedOrRefused()
		{
			RMB_Manager manager = BossRuleTests.Boss<RMB_Manager>(SceneName.RMB, "rm", true);
			RMB_ModificatorGenerator generator = (RMB_ModificatorGenerator)Get(manager, "_modificatorGenerator");
			Assert.False(generator.canGenerate);

			// The intro's start dialogue over, the race hands out a salt (the backpack's slot shows it), and no other.
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UIModificatorController>() != null, kDeltaTime, 600));
			Assert.Equal(RMB_ModificatorGenerator.Mode.Single, generator.mode);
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

		// The boss scene loaded from the start, its biome's intro to play this session or already seen; before it loads, the
		// given change to the scene's making.
		private static T Boss<T>(SceneName scene, string biome, bool intro, Action making = null) where T : BaseRaceManager
		{
			BossScenes.BootIntoSlot();
			Set(Get(Get(SaveManager.I.activeSlot.sessionBiomeData, biome), biome == "fb" ? "fight" : "boss"), "intro", intro);
			making?.Invoke();
			return BossScenes.Load<T>(scene);
		}

		// The start's own run ended (Quit): frames are stepped one by one.
		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(kDeltaTime);
			}
		}

		// The part brought onto the vehicle's body: the stand-in's physics reports the contact to both at the next step.
		private static void Touch(Component part, BaseVehicleController vehicle)
		{
			part.transform.position = BossRuleTests.Body(vehicle).transform.position;
			BossRuleTests.Frames(1);
		}

		// The vehicle's body collider, tagged as its prefab holds it.
		private static Collider2D Body(BaseVehicleController vehicle)
		{
			return ((Component)Get(vehicle, "_bodyTrigger")).GetComponent<Collider2D>();
		}

		// A damager's collider as its obstacle prefab holds it (tagged Damager), built by hand: each kind met when the test says.
		private static Collider2D Damager<T>() where T : Component
		{
			GameObject gameObject = new GameObject(typeof(T).Name) { tag = "Damager" };
			gameObject.SetActive(false);
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			RaceStage.Fill(gameObject.AddComponent<T>(), gameObject.transform, 2);
			gameObject.SetActive(true);
			return collider;
		}
	}
}
