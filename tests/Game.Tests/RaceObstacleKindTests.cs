// The race's obstacle kinds with rules of their own, as the start's race's obstacle generator pools them: the totem's stack
// of parts, the breakable box, the fence's vegetables, the lava lake and the mole.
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
	public partial class RaceObstacleKindTests : SaveFolderTest
	{
		/// <summary>A collider tagged as a hitter this race lacks (the bumper modificator, the goat pet), with its own body.</summary>
		private static Collider2D Hitter(string tag)
		{
			if (tag == "VehicleBody")
			{
				return Body();
			}
			GameObject gameObject = new GameObject(tag) { tag = tag };
			gameObject.AddComponent<Rigidbody2D>();
			return gameObject.AddComponent<BoxCollider2D>();
		}

		// A wooden totem (NFR's) stacks its preset's count of parts of height 1 on each spawn. A part hit by the vehicle falls
		// alone: the pass fails, the totem's collider goes off; by the bumper: the pass holds and the parts can't be hit any
		// more; by the goat: the part and the preset's goat count above it fall, the totem still stands in the way. Parts above
		// slide down.
		[Theory]
		[InlineData("VehicleBody", UsualObstaclePassState.Failure, false)]
		[InlineData("Bumper", UsualObstaclePassState.Success, false)]
		[InlineData("Goat", UsualObstaclePassState.Success, true)]
		public void ATotemPartHitDropsPartsByWhatHitIt(string hitter, UsualObstaclePassState pass, bool blocking)
		{
			WoodenTotemObstacle totem = Spawn<WoodenTotemObstacle>(Pool<WoodenTotemObstacle>(BiomeName.NightForest, SceneName.NFR));
			TotemPreset preset = (TotemPreset)Fields.Get(totem, "_preset");
			// The start's table leaves the preset's goat count null (the goat pet is no part of its races): the asset's one.
			Fields.Set(preset, "_goatPartsCount", (IntReference)1);
			preset.OnAfterDeserialize();
			int fallen = hitter == "Goat" ? 2 : 1;
			BoxCollider2D collider = totem.GetComponent<BoxCollider2D>();
			WoodenTotemPart[] parts = totem.GetComponentsInChildren<WoodenTotemPart>().OrderBy(part => part.index).ToArray();
			Assert.Equal(4, parts.Length);
			Assert.All(parts, part => Assert.True(part.state && part.GetComponent<SpriteRenderer>().enabled));
			Assert.Equal(new[] { 0f, 1f, 2f, 3f }, parts.Select(part => part.transform.localPosition.y + 0.02f).Select(y => (float)Math.Round(y, 3)));
			Assert.Equal(4f, collider.size.y, 3);

			// Hits sent as the engine sends them (the car would meet the totem only seconds later, and only with its body).
			Collider2D hit = Hitter(hitter);
			RaceStage.Send(parts[0], "OnTriggerEnter2D", hit);
			// The same body touching the part above breaks nothing more.
			RaceStage.Send(parts[1], "OnTriggerEnter2D", hit);
			Assert.Equal(4 - fallen, parts.Count(part => part.state));
			Assert.False(parts[0].GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(pass, totem.passState);
			Assert.Equal(blocking, collider.enabled);
			Assert.Equal(4f - fallen, collider.size.y, 3);
			Assert.Equal(hitter != "Bumper", parts[3].collider.enabled);
			Run(60);
			Assert.Equal(3f - fallen, parts[3].transform.localPosition.y + 0.02f, 3);
		}

		// A box (KCR's) breaks (sprite hidden, its collider off) when the vehicle's body, its bumper or the goat hits it; only
		// the body fails its pass; other contacts leave it whole. Back from the pool and spawned anew it stands whole.
		[Theory]
		[InlineData("VehicleBody", true, UsualObstaclePassState.Failure)]
		[InlineData("Bumper", true, UsualObstaclePassState.Success)]
		[InlineData("Goat", true, UsualObstaclePassState.Success)]
		[InlineData("Surface", false, UsualObstaclePassState.Success)]
		public void ABoxBreaksOnTheVehicleItsBumperOrTheGoatAndStandsAgainWhenRespawned(string hitter, bool broken, UsualObstaclePassState pass)
		{
			ComponentPool<BaseObstacle> pool = Pool<RandomBoxObstacle>(BiomeName.KeleCity, SceneName.KCR);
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

		// A fence (GFR's) lays vegetables along its random length; the vehicle's body touching one of them stops every vegetable
		// of the fence from damaging (one hit per fence) and fails the fence's pass.
		[Fact]
		public void AVegetableHitDisarmsTheWholeFenceAndFailsItsPass()
		{
			FenceObstacle fence = Spawn<FenceObstacle>(Pool<FenceObstacle>(BiomeName.GreenForest, SceneName.GFR));
			Vegetable[] vegetables = fence.GetComponentsInChildren<Vegetable>().Where(v => v.gameObject.activeInHierarchy).ToArray();
			Assert.True(vegetables.Length > 1);
			Assert.All(vegetables, v => Assert.True(((Collider2D)Fields.Get(v, "_collider")).enabled));

			RaceStage.Send(vegetables[1], "OnTriggerEnter2D", Body());
			Assert.All(vegetables, v => Assert.False(((Collider2D)Fields.Get(v, "_collider")).enabled));
			Assert.Equal(UsualObstaclePassState.Failure, fence.passState);
		}

		// A lava lake (KCR's) met by the vehicle's body: a vulnerable vehicle finds its damaging trigger (the real surface off),
		// leaving it unlocks the lava lake photo, and the crash turns the lake solid; an invulnerable one finds the real
		// surface, the lake is safe and its pass unlocks nothing.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ALavaLakeIsSolidForAnInvulnerableVehicleAndUnlocksItsPhotoOnlyWhenCrossedUnsafe(bool invulnerable)
		{
			Obstacles.LakeInternal.LavaLakeObstacle lake = Spawn<Obstacles.LakeInternal.LavaLakeObstacle>(Pool<Obstacles.LakeInternal.LavaLakeObstacle>(BiomeName.KeleCity, SceneName.KCR));
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Obstacles.LakeInternal.LakeVehicleTrigger trigger = (Obstacles.LakeInternal.LakeVehicleTrigger)Fields.Get(lake, "_vehicleTrigger");
			BoxCollider2D damaging = (BoxCollider2D)Fields.Get(lake, "_triggerCollider");
			BoxCollider2D surface = (BoxCollider2D)Fields.Get(lake, "_surfaceCollider");

			vehicle.isInvulnerable = invulnerable;
			RaceStage.Send(trigger, "OnTriggerEnter2D", Body());
			RaceStage.Send(trigger, "OnTriggerStay2D", Body());
			Assert.Equal(!invulnerable, damaging.enabled);
			Assert.Equal(invulnerable, surface.enabled);
			lake.OnPassTrigger(ObstaclePassTriggerState.Exit);
			Assert.Equal(invulnerable ? TravelBook.ContentState.Locked : TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.KC_Photo_LavaLake));

			// The crash clip's event, sent as the car's animator would at the crash.
			RaceStage.Send(vehicle, "AnimEvent_Crash");
			Assert.False(damaging.enabled);
			Assert.True(surface.enabled);
		}

		// The vehicle's body entering a mole's (STR's) trigger sets the mole running underground after it (from the preset's
		// offset, for its distance), its damaging collider off; surfaced, it hits the body once: the car takes a damage point
		// through its damage handler and the mole's pass fails.
		[Fact]
		public void AMoleRunsUndergroundThenSurfacesAndHitsTheVehicleOnce()
		{
			MoleObstacle mole = Spawn<MoleObstacle>(Pool<MoleObstacle>(BiomeName.Steppe, SceneName.STR));
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Collider2D body = Body();
			MoleObstaclePreset preset = (MoleObstaclePreset)Fields.Get(mole, "_preset");
			FloatRange offset = (FloatRange)Fields.Get(preset, "_startOffset");
			FloatRange distance = (FloatRange)Fields.Get(preset, "_distance");
			Obstacles.MoleInternal.MoleDamager damager = (Obstacles.MoleInternal.MoleDamager)Fields.Get(mole, "_damager");
			Collider2D hitter = (Collider2D)Fields.Get(damager, "_collider");
			Assert.InRange(mole.length, offset.min + distance.min - 0.001f, offset.max + distance.max + 0.001f);

			RaceStage.Send(mole, "OnTriggerEnter2D", body);
			Assert.False(((Collider2D)Fields.Get(mole, "_trigger")).enabled);
			// Underground its damaging collider is off.
			Run(10);
			Assert.False(hitter.enabled);
			Assert.InRange(damager.transform.position.x, kAhead + offset.min - 0.001f, kAhead + mole.length);

			Assert.True(EngineLoop.RunUntil(() => hitter.enabled, kDeltaTime, 1200));
			Assert.InRange(damager.transform.position.x, kAhead + mole.length - 0.001f, kAhead + mole.length + 0.5f);
			RaceStage.Send(body.GetComponent<BodyTriggerController>(), "OnTriggerEnter2D", hitter);
			RaceStage.Send(damager, "OnTriggerEnter2D", body);
			Assert.Equal(1, vehicle.damage);
			Assert.False(hitter.enabled);
			Assert.Equal(UsualObstaclePassState.Failure, mole.passState);
		}
	}
}
