// The race's obstacle kinds with rules of their own, as the obstacle generator's pool hands them out over the race track:
// the totem's stack of parts, the breakable box, the fence's vegetables, the lava lake and the mole.
using System;
using System.Linq;
using Obstacles;
using Obstacles.FenceInternal;
using Obstacles.TotemInternal;
using Xunit;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	[Collection("Engine")]
	public class RaceObstacleKindTests : SaveFolderTest, IDisposable
	{
		public RaceObstacleKindTests()
		{
			RaceStage.Open();
			RaceStage.Scene().worldBuilder.Init();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		/// <summary>A collider tagged as the hitter's (the vehicle's body, its bumper, the goat pet), with its own body.</summary>
		private static Collider2D Hitter(string tag)
		{
			GameObject gameObject = new GameObject(tag) { tag = tag };
			gameObject.AddComponent<Rigidbody2D>();
			return gameObject.AddComponent<BoxCollider2D>();
		}

		/// <summary>The obstacle out of its pool (OnInstantiate, OnPop), spawned on the track.</summary>
		private static T Spawn<T>(ComponentPool<BaseObstacle> pool) where T : BaseObstacle
		{
			BaseObstacle obstacle = pool.Pop();
			obstacle.OnSpawn(new Vector2(10f, 0f));
			return (T)obstacle;
		}

		private static ComponentPool<BaseObstacle> Pool(BaseObstacle prefab)
		{
			return new ComponentPool<BaseObstacle>(1, prefab, new GameObject("Obstacles").transform);
		}

		// A wooden totem stacks four parts of height 1 (its preset's count) on each spawn. A part hit by the vehicle falls alone:
		// the pass fails, the totem's collider goes off; by the bumper: the pass holds and the parts can't be hit any more; by the
		// goat: the part and the preset's goat count above it fall, the totem still stands in the way. Parts above slide down.
		[Theory]
		[InlineData("VehicleBody", 1, UsualObstaclePassState.Failure, false)]
		[InlineData("Bumper", 1, UsualObstaclePassState.Success, false)]
		[InlineData("Goat", 2, UsualObstaclePassState.Success, true)]
		public void ATotemPartHitDropsPartsByWhatHitIt(string hitter, int fallen, UsualObstaclePassState pass, bool blocking)
		{
			GameObject prefab = EngineLoop.CreatePrefab("Totem");
			BoxCollider2D collider = prefab.AddComponent<BoxCollider2D>();
			WoodenTotemObstacle totem = prefab.AddComponent<WoodenTotemObstacle>();
			WoodenTotemPart[] parts = new WoodenTotemPart[4];
			for (int i = 0; i < parts.Length; i++)
			{
				GameObject part = new GameObject("Part" + i);
				part.transform.SetParent(prefab.transform, false);
				part.AddComponent<SpriteRenderer>();
				part.AddComponent<BoxCollider2D>();
				parts[i] = part.AddComponent<WoodenTotemPart>();
				RaceStage.Fill(parts[i], part.transform, 2);
			}
			Fields.Set(totem, "_parts", parts);
			TotemPreset preset = ScriptableObject.CreateInstance<TotemPreset>();
			Fields.Set(preset, "_partsCountRange", new IntRange(4, 4));
			Fields.Set(preset, "_goatPartsCount", (IntReference)1);
			preset.OnAfterDeserialize();
			Fields.Set(totem, "_preset", preset);
			RaceStage.Fill(totem, prefab.transform, 0);

			totem = Spawn<WoodenTotemObstacle>(Pool(totem));
			collider = totem.GetComponent<BoxCollider2D>();
			parts = totem.GetComponentsInChildren<WoodenTotemPart>().OrderBy(part => part.index).ToArray();
			Assert.All(parts, part => Assert.True(part.state && part.GetComponent<SpriteRenderer>().enabled));
			Assert.Equal(new[] { 0f, 1f, 2f, 3f }, parts.Select(part => part.transform.localPosition.y + 0.02f).Select(y => (float)Math.Round(y, 3)));
			Assert.Equal(4f, collider.size.y, 3);

			Collider2D hit = Hitter(hitter);
			RaceStage.Send(parts[1], "OnTriggerEnter2D", hit);
			// The same body touching the part below breaks nothing more.
			RaceStage.Send(parts[0], "OnTriggerEnter2D", hit);
			Assert.True(parts[0].state);
			Assert.Equal(4 - fallen, parts.Count(part => part.state));
			Assert.False(parts[1].GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(pass, totem.passState);
			Assert.Equal(blocking, collider.enabled);
			Assert.Equal(4f - fallen, collider.size.y, 3);
			Assert.Equal(hitter != "Bumper", parts[3].collider.enabled);
			EngineLoop.Run(60, RaceStage.kDeltaTime);
			Assert.Equal(3f - fallen, parts[3].transform.localPosition.y + 0.02f, 3);
		}
	
		// A box breaks (sprite hidden, its collider off) when the vehicle's body, its bumper or the goat hits it; only the body
		// fails its pass; other contacts leave it whole. Back from the pool and spawned anew it stands whole.
		[Theory]
		[InlineData("VehicleBody", true, UsualObstaclePassState.Failure)]
		[InlineData("Bumper", true, UsualObstaclePassState.Success)]
		[InlineData("Goat", true, UsualObstaclePassState.Success)]
		[InlineData("Surface", false, UsualObstaclePassState.Success)]
		public void ABoxBreaksOnTheVehicleItsBumperOrTheGoatAndStandsAgainWhenRespawned(string hitter, bool broken, UsualObstaclePassState pass)
		{
			RandomBoxObstacle prefab = RaceStage.Prefab<RandomBoxObstacle>("Box");
			Fields.Set(prefab, "_sprites", null);
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			RandomBoxObstacle box = Spawn<RandomBoxObstacle>(pool);
			SpriteRenderer sprite = (SpriteRenderer)Fields.Get(box, "_sprite");
			Collider2D collider = box.GetComponent<Collider2D>();
			Assert.True(sprite.enabled && collider.enabled);

			RaceStage.Send(box, "OnTriggerEnter2D", Hitter(hitter));
			Assert.Equal(broken, !sprite.enabled);
			Assert.Equal(broken, !collider.enabled);
			Assert.Equal(pass, box.passState);

			box.Recycle();
			Assert.False(sprite.enabled);
			Assert.Same(box, Spawn<RandomBoxObstacle>(pool));
			Assert.True(sprite.enabled && collider.enabled);
			Assert.Equal(UsualObstaclePassState.Success, box.passState);
		}
	
		// A fence lays vegetables along its random length; the vehicle's body touching one of them stops every vegetable of
		// the fence from damaging (one hit per fence) and fails the fence's pass.
		[Fact]
		public void AVegetableHitDisarmsTheWholeFenceAndFailsItsPass()
		{
			GameObject prefab = EngineLoop.CreatePrefab("Fence");
			FenceObstacle fence = prefab.AddComponent<FenceObstacle>();
			FenceObstaclePreset preset = ScriptableObject.CreateInstance<FenceObstaclePreset>();
			Vegetable carrot = RaceStage.Prefab<Vegetable>("Carrot");
			Fields.Set(carrot, "_collider", carrot.gameObject.AddComponent<BoxCollider2D>());
			Fields.Set(preset, "_vegetablePrefabs", new[] { carrot });
			Fields.Set(preset, "_lengthRange", new FloatRange(1f, 1f));
			Fields.Set(preset, "_scarecrowCounts", new[] { 0 });
			RaceStage.Fill(preset, null, 1);
			RaceStage.Enable(preset);
			Fields.Set(fence, "_preset", preset);
			RaceStage.Fill(fence, prefab.transform, 0);
			FenceBuilder builder = (FenceBuilder)Fields.Get(fence, "_fenceBuilder");
			Fields.Set(builder, "_stakePrefab", RaceStage.Prefab<FenceStake>("Stake"));
			Fields.Set(builder, "_lathPrefab", RaceStage.Prefab<FenceLath>("Lath"));

			fence = Spawn<FenceObstacle>(Pool(fence));
			Vegetable[] vegetables = UnityEngine.Object.FindObjectsOfType<Vegetable>().Where(v => v.gameObject.activeInHierarchy).ToArray();
			Assert.True(vegetables.Length > 5);
			Assert.All(vegetables, v => Assert.True(((Collider2D)Fields.Get(v, "_collider")).enabled));

			RaceStage.Send(vegetables[2], "OnTriggerEnter2D", Hitter("VehicleBody"));
			Assert.All(vegetables, v => Assert.False(((Collider2D)Fields.Get(v, "_collider")).enabled));
			Assert.Equal(UsualObstaclePassState.Failure, fence.passState);
		}
	
		// A lava lake met by the vehicle's body: a vulnerable vehicle finds its damaging trigger (the real surface off), leaving it
		// unlocks the lava lake photo, and the crash turns the lake solid; an invulnerable one finds the real surface, the lake
		// is safe and its pass unlocks nothing.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ALavaLakeIsSolidForAnInvulnerableVehicleAndUnlocksItsPhotoOnlyWhenCrossedUnsafe(bool invulnerable)
		{
			Resources.Register("Prefabs/Managers/TravelBookManager", RaceStage.Prefab<TravelBook.TravelBookManager>("TravelBookManager").gameObject);
			KCR_Manager manager = (KCR_Manager)BaseRaceManager.I;
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			Fields.Set(manager, "_vehicle", vehicle);
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			body.tag = "VehicleBody";
			Collider2D bodyCollider = body.gameObject.AddComponent<BoxCollider2D>();
			Obstacles.LakeInternal.LavaLakeObstacle prefab = RaceStage.Prefab<Obstacles.LakeInternal.LavaLakeObstacle>("LavaLake");
			// Its surface asset: a flat slope down, the lake's middle and a flat slope up.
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
			Fields.Set(prefab, "_segmentGeneratorProto", ground);
			Obstacles.LakeInternal.LakeVehicleTrigger trigger = (Obstacles.LakeInternal.LakeVehicleTrigger)Fields.Get(prefab, "_vehicleTrigger");
			Fields.Set(trigger, "_collider", trigger.gameObject.AddComponent<BoxCollider2D>());
			Obstacles.LakeInternal.LavaLakeObstacle lake = Spawn<Obstacles.LakeInternal.LavaLakeObstacle>(Pool(prefab));
			trigger = (Obstacles.LakeInternal.LakeVehicleTrigger)Fields.Get(lake, "_vehicleTrigger");
			BoxCollider2D damaging = (BoxCollider2D)Fields.Get(lake, "_triggerCollider");
			BoxCollider2D surface = (BoxCollider2D)Fields.Get(lake, "_surfaceCollider");

			vehicle.isInvulnerable = invulnerable;
			RaceStage.Send(trigger, "OnTriggerEnter2D", bodyCollider);
			RaceStage.Send(trigger, "OnTriggerStay2D", bodyCollider);
			Assert.Equal(!invulnerable, damaging.enabled);
			Assert.Equal(invulnerable, surface.enabled);
			lake.OnPassTrigger(ObstaclePassTriggerState.Exit);
			Assert.Equal(invulnerable ? TravelBook.ContentState.Locked : TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.KC_Photo_LavaLake));

			RaceStage.Send(vehicle, "AnimEvent_Crash");
			Assert.False(damaging.enabled);
			Assert.True(surface.enabled);
		}
	
		// The vehicle's body entering a mole's trigger sets the mole running underground after it (from the preset's offset, for
		// its distance), its damaging collider off; surfaced, it hits the body once: the car takes a damage point
		// through its damage handler and the mole's pass fails.
		[Fact]
		public void AMoleRunsUndergroundThenSurfacesAndHitsTheVehicleOnce()
		{
			KCR_Manager manager = (KCR_Manager)BaseRaceManager.I;
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			body.tag = "VehicleBody";
			Collider2D bodyCollider = body.gameObject.AddComponent<BoxCollider2D>();
			MoleObstacle prefab = RaceStage.Prefab<MoleObstacle>("Mole");
			Fields.Set(prefab, "_trigger", prefab.gameObject.AddComponent<BoxCollider2D>());
			Obstacles.MoleInternal.MoleDamager damager = (Obstacles.MoleInternal.MoleDamager)Fields.Get(prefab, "_damager");
			damager.tag = "Damager";
			Fields.Set(damager, "_collider", damager.gameObject.AddComponent<BoxCollider2D>());
			MoleObstaclePreset preset = (MoleObstaclePreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_distance", new FloatRange(3f, 3f));
			Fields.Set(preset, "_startOffset", new FloatRange(1f, 1f));
			MoleObstacle mole = Spawn<MoleObstacle>(Pool(prefab));
			damager = (Obstacles.MoleInternal.MoleDamager)Fields.Get(mole, "_damager");
			Collider2D hitter = (Collider2D)Fields.Get(damager, "_collider");
			Assert.Equal(4f, mole.length);

			RaceStage.Send(mole, "OnTriggerEnter2D", bodyCollider);
			Assert.False(((Collider2D)Fields.Get(mole, "_trigger")).enabled);
			// Underground its damaging collider is off.
			EngineLoop.Run(10, RaceStage.kDeltaTime);
			Assert.False(hitter.enabled);
			Assert.InRange(damager.transform.position.x, 11f, 14f);

			Assert.True(EngineLoop.RunUntil(() => hitter.enabled, RaceStage.kDeltaTime, 1200));
			Assert.InRange(damager.transform.position.x, 14f, 14.5f);
			RaceStage.Send(body, "OnTriggerEnter2D", hitter);
			RaceStage.Send(damager, "OnTriggerEnter2D", bodyCollider);
			Assert.Equal(1, vehicle.damage);
			Assert.False(hitter.enabled);
			Assert.Equal(UsualObstaclePassState.Failure, mole.passState);
		}
	}
}
