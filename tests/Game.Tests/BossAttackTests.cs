// Boss races: the attack rules the bosses rest on, on the boss objects as a scene file holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using ALDAREX;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossAttackTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The final crow picks its next attack by weight; each run halves the attack's weight. Its yellow attack (the
		// landslide) ends when the rider passes the final landslide, which the crow reports as a miss of that attack;
		// after its pause the crow attacks again, until it is stopped.
		[Fact]
		public void TheFinalCrowRepeatsItsLandslideAtADecayingWeightAndReportsAPassedLandslideAsAMiss()
		{
			GameObject crowObject = new GameObject("Crow");
			Animator animator = crowObject.AddComponent<Animator>();
			ALDAREX_Crow crow = crowObject.AddComponent<ALDAREX_Crow>();
			GameObject root = Child(crowObject, "Root");
			ALDAREX_ObstacleGenerator generator = Child(crowObject, "Obstacles").AddComponent<ALDAREX_ObstacleGenerator>();
			generator.enabled = false;
			Set(generator, "_configsList", new ObstacleConfigList());
			ALDAREX_CrowEye eye = Child(crowObject, "YellowEye").AddComponent<ALDAREX_CrowEye>();
			Set(eye, "_type", new CrowAttackTypeStableEnum { value = CrowAttackType.Yellow });
			CrowLandslideAttack landslide = Child(crowObject, "Landslide").AddComponent<CrowLandslideAttack>();
			Set(crow, "_animator", animator);
			Set(crow, "_root", root.transform);
			Set(crow, "_obstacleGenerator", generator);
			Set(crow, "_eyes", new[] { eye });
			Set(crow, "_attacks", new BaseCrowAttack[] { landslide });
			Set(crow, "_defaultCameraPreset", ScriptableObject.CreateInstance<ALDAREX_CrowCameraPreset>());
			Set(crow, "_defaultMovementPreset", ScriptableObject.CreateInstance<ALDAREX_CrowMovementPreset>());
			Set(crow, "_attackPause", new FloatRange(1f, 1f));

			int preAttacks = 0;
			List<CrowAttackType> misses = new List<CrowAttackType>();
			crow.onPreAttack += () => preAttacks++;
			crow.onMiss += misses.Add;

			// Shown and attacking at once outside the intro: the warning comes first, the attack after the delay.
			root.SetActive(false);
			crow.Init(false);
			Assert.True(root.activeSelf);
			EngineLoop.Step(kDeltaTime);
			Assert.Equal(1, preAttacks);
			Assert.False(landslide.isRunning);
			Assert.True(EngineLoop.RunUntil(() => landslide.isRunning, kDeltaTime, 120));
			Assert.Equal(0.5f, landslide.probability);
			Assert.Empty(misses);

			// The rider passes the final landslide: a miss of the yellow attack; the next attack comes after the pause.
			PassFinalLandslide();
			Assert.False(landslide.isRunning);
			Assert.Equal(new[] { CrowAttackType.Yellow }, misses);
			Assert.True(EngineLoop.RunUntil(() => landslide.isRunning, kDeltaTime, 240));
			Assert.Equal(2, preAttacks);
			Assert.Equal(0.25f, landslide.probability);

			// Stopped (the win): the running attack plays out, no other starts.
			crow.Stop();
			PassFinalLandslide();
			Assert.Equal(2, misses.Count);
			EngineLoop.Run(300, kDeltaTime);
			Assert.Equal(2, preAttacks);
			Assert.False(landslide.isRunning);
		}

		// WFB: the crow boss announces each attack, strikes after the announcement and, when the rider is still driving
		// once it is over, reports a miss. Its periodic attacks wait for the intro attack to end rather than overlap it;
		// leaving ends the attacks, and an attack cut short by leaving is no miss.
		[Fact]
		public void TheWinterForestCrowNeverOverlapsItsAttacksAndReportsASurvivedOneAsAMiss()
		{
			BossScenes.BootIntoSlot();
			WFB_Manager manager = BossScenes.Load<WFB_Manager>(SceneName.WFB);
			WFB.CrowBossController crow = manager.crowBoss;
			// The attack period as the scene sets it (announcement 1.5 s, attack 2 s by default).
			Set(crow, "_attackPeriod", new FloatRange(3f, 3f));
			// Each event with its time from the reveal, to the half second.
			float start = 0f;
			List<string> events = new List<string>();
			Func<string, string> at = name => name + "@" + Mathf.RoundToInt((Time.time - start) * 2f) / 2f;
			crow.onFirstReveal += () => { start = Time.time; events.Add("reveal"); };
			crow.onPreAttack += () => events.Add(at("attack"));
			crow.onWeaponMiss += () => events.Add(at("miss"));

			// WFB_Manager's intro: after the normal crow's dialogue, the first reveal, then one attack after 2 s.
			Assert.True(EngineLoop.RunUntil(() => events.Count > 0, kDeltaTime, 60 * 30));
			Assert.Equal(new[] { "reveal" }, events);
			EngineLoop.RunUntil(() => Time.time - start >= 9.75f, kDeltaTime, 1200);
			// Intro attack at 2 s, over at 5.5 s; the periodic one due at 3 s waits for it, and is over at 9 s.
			Assert.Equal(new[] { "reveal", "attack@2", "miss@5.5", "attack@5.5", "miss@9" }, events);

			// The next periodic attack comes 3 s later; leaving during it: no miss, and no attack after it.
			Assert.True(EngineLoop.RunUntil(() => crow.isAttacking, kDeltaTime, 600));
			crow.Leave();
			EngineLoop.RunUntil(() => Time.time - start >= 25f, kDeltaTime, 1200);
			Assert.Equal(new[] { "reveal", "attack@2", "miss@5.5", "attack@5.5", "miss@9", "attack@12" }, events);
		}

		// RMB: the salt the rider's cannon fires flies at the eye boss's salt target; each shot that arrives hurts the eye,
		// the third is the final hit, and shots after it count for nothing.
		[Fact]
		public void ThreeSaltShotsFinishTheEyeBossAndLaterShotsDoNotCount()
		{
			GameObject eyeObject = new GameObject("EyeBoss");
			EyeBoss eye = eyeObject.AddComponent<EyeBoss>();
			GameObject saltTarget = Child(eyeObject, "SaltTarget");
			saltTarget.transform.position = new Vector3(4f, 2f, 0f);
			Set(eye, "_saltTarget", saltTarget.transform);
			Set(eye, "_animator", eyeObject.AddComponent<Animator>());
			List<bool> hits = new List<bool>();
			eye.onDamage += hits.Add;

			GameObject vehicle = new GameObject("Vehicle");
			CannonModificatorHolder cannon = Child(vehicle, "Cannon").AddComponent<CannonModificatorHolder>();
			Set(cannon, "_launchPoint", Child(cannon.gameObject, "LaunchPoint").transform);
			GameObject projectileObject = Child(vehicle, "Salt");
			projectileObject.SetActive(false);
			SaltProjectile salt = projectileObject.AddComponent<SaltProjectile>();
			Set(salt, "_trailParticles", Child(projectileObject, "Trail").AddComponent<ParticleSystem>());
			Set(salt, "_explosionParticles", Child(projectileObject, "Explosion").AddComponent<ParticleSystem>());
			Set(salt, "_hitAudio", projectileObject.AddComponent<AudioSource>());
			Set(salt, "_preset", ScriptableObject.CreateInstance<SaltProjectilePreset>());
			projectileObject.SetActive(true);
			salt.Init(cannon);

			for (int shot = 1; shot <= 4; shot++)
			{
				salt.Launch(eye);
				Assert.True(EngineLoop.RunUntil(() => hits.Count == Math.Min(shot, 3), kDeltaTime, 60));
				EngineLoop.Run(30, kDeltaTime);
				Assert.Equal(Math.Min(shot, 3), eye.damage);
			}
			Assert.Equal(new[] { false, false, true }, hits);
		}

		// DDB from the start: its attack generator asks the clash for an attack every 25 units of the road, and the clash
		// picks a flash or spikes by its odds (a flash lowers the next flash's odds by half, spikes raise them). From even
		// odds, a flash makes the next pick spikes and spikes make the next a flash: every second pick is the other kind.
		// (The picks are read from the odds, which each pick changes.)
		[Fact]
		public void TheDeadDesertClashFollowsEachFlashOrSpikesPickWithTheOtherKind()
		{
			BossScenes.BootIntoSlot();
			DDB.DDB_Manager manager = BossScenes.Load<DDB.DDB_Manager>(SceneName.DDB);
			DDB.DDB_ClashController clash = (DDB.DDB_ClashController)Get(manager, "_clash");

			// The car drives itself (no marker passed: the race goes on).
			List<bool> flashes = new List<bool>();
			float odds = (float)Get(clash, "_attackProbabilityRatio");
			for (int frame = 0; frame < 60 * 120 && flashes.Count < 6; frame++)
			{
				EngineLoop.Step(kDeltaTime);
				float now = (float)Get(clash, "_attackProbabilityRatio");
				if (now != odds)
				{
					flashes.Add(now < odds);
				}
				odds = now;
			}
			Assert.True(flashes.Count >= 2);
			for (int i = 0; i + 1 < flashes.Count; i += 2)
			{
				Assert.NotEqual(flashes[i], flashes[i + 1]);
			}
		}

		// DDB from the start: a pick made while no clash runs (before the first, during an attack or the pause after it) is
		// the next clash's attack, before the generator's next pick.
		[Fact]
		public void TheDeadDesertClashAttacksWithAPickMadeWhileNoClashRuns()
		{
			BossScenes.BootIntoSlot();
			DDB.DDB_Manager manager = BossScenes.Load<DDB.DDB_Manager>(SceneName.DDB);
			DDB.DDB_ClashController clash = (DDB.DDB_ClashController)Get(manager, "_clash");
			int preAttacks = 0;
			clash.onPreAttack += () => preAttacks++;

			int picks = 0;
			int idlePick = -1;
			int attacksAtIdlePick = 0;
			float odds = (float)Get(clash, "_attackProbabilityRatio");
			for (int frame = 0; frame < 60 * 180 && (idlePick < 0 || preAttacks == attacksAtIdlePick); frame++)
			{
				bool wasRunning = clash.wait.keepWaiting;
				EngineLoop.Step(kDeltaTime);
				float now = (float)Get(clash, "_attackProbabilityRatio");
				if (now != odds)
				{
					picks++;
					if (idlePick < 0 && !wasRunning && !clash.wait.keepWaiting)
					{
						idlePick = picks;
						attacksAtIdlePick = preAttacks;
					}
				}
				odds = now;
			}
			Assert.True(idlePick > 0);
			Assert.Equal(attacksAtIdlePick + 1, preAttacks);
			Assert.Equal(idlePick, picks);
		}

		// KCB from the start: the giant's attack triggers on the road are pierces or spanks, drawn by their odds. At a spank
		// the giant drops back behind the camera's left edge and its tongue strikes the car from there; the tongue's animator
		// leaving its spank state ends the attack, and the giant walks up to the car again; the spank releases the giant's
		// attack (its obstacles back on) once. The test passes the triggers the car reaches (the engine's part).
		[Fact]
		public void TheKeleCityGiantSpanksTheCarFromBehindTheCamerasLeftEdge()
		{
			// The triggers are drawn at random: one seed, whose third reached trigger is a spank.
			UnityEngine.Random.InitState(2);
			BossScenes.BootIntoSlot();
			KCB_Manager manager = BossScenes.Load<KCB_Manager>(SceneName.KCB);
			GiantBoss giant = (GiantBoss)Get(manager, "_boss");
			GiantSpankTongue tongue = (GiantSpankTongue)Get(giant, "_spankTongue");
			Animator animator = (Animator)Get(giant, "_animator");
			int cunnings = 0;
			giant.onCunning += () => cunnings++;
			Action release = (Action)Get(tongue, "_onRelease");
			int releases = 0;
			Set(tongue, "_onRelease", (Action)(() => { releases++; release(); }));

			Assert.True(BossScenes.Drive(manager, () => cunnings == 1, 120));
			Assert.True(BossScenes.Drive(manager, () => manager.vehicle.lastHitDamager == Get(tongue, "_damager"), 10));
			Assert.True(tongue.transform.position.x < manager.camera.anchors[WunderCamera.Anchor.Left].x);
			Assert.True(BossScenes.Drive(manager, () => !tongue.wait.keepWaiting && !animator.GetBool(Animator.StringToHash("IsCunning")), 10));
			Assert.Equal(1, releases);
		}

		// GFB from the start: the bear's machine follows the car through the totems on the road; a totem its hull meets
		// collapses and hurts the bear, whose hit plays its damage sound. The test passes the bear's wake-up trigger and the
		// markers the car reaches (the engine's part).
		[Fact]
		public void TheGreenForestBearRunsIntoATotemAndSoundsItsDamage()
		{
			BossScenes.BootIntoSlot();
			GFB_Manager manager = BossScenes.Load<GFB_Manager>(SceneName.GFB);
			GFB_BearBoss bear = (GFB_BearBoss)Get(manager, "_boss");
			AudioSource damageAudio = (AudioSource)Get(Get(bear, "_damageAudio"), "_source");
			int hits = 0;
			bear.onHit += () => hits++;

			Assert.True(BossScenes.Drive(manager, () => hits == 1, 60));
			Assert.NotNull(damageAudio.clip);
			Assert.Contains(Object.FindObjectsOfType<GFB_TotemObstacle>(), totem => !((GFB_ObstacleBossTrigger)Get(totem, "_bossTrigger")).state);
		}

		// The final landslide's pass trigger reports the exit, as the engine's contact ends it.
		private static void PassFinalLandslide()
		{
			GameObject gameObject = new GameObject("FinalLandslide");
			gameObject.SetActive(false);
			gameObject.AddComponent<ALDAREX_LandslideObstacle>().OnPassTrigger(ObstaclePassTriggerState.Exit);
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

	}
}
