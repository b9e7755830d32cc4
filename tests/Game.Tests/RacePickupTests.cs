// The race's pick-ups on the start's race, taken by its vehicle's collectable taker: the bubble shield and the mushroom.
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePickupTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		/// <summary>KCR's race, nothing laid on it, and the pool of its boxes (damagers the car's body meets).</summary>
		private static ComponentPool<BaseObstacle> Boxes()
		{
			return RaceObstacleKindTests.Pool<RandomBoxObstacle>(BiomeName.KeleCity, SceneName.KCR);
		}

		/// <summary>The race vehicle's collectable taker (tagged CollectableTaker).</summary>
		private static Collider2D Taker()
		{
			return BaseRaceManager.I.vehicle.GetComponentInChildren<VehicleCollectableTaker>(true).GetComponent<Collider2D>();
		}

		// The vehicle takes a bubble: it is worn (engine restarted, shield on); the next obstacle hit (KCR's box) does no damage
		// and pops it at the frame's end; the hit after that damages again. The contacts are sent as the engine sends them.
		[Fact]
		public void TheBubbleShieldTakesOneObstacleHitAndPops()
		{
			ComponentPool<BaseObstacle> boxes = Boxes();
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			// No start's table lays a bubble: its prefab as its asset holds it.
			BubblePowerup prefab = RaceStage.Prefab<BubblePowerup>("Bubble");
			ComponentPool<BasePowerup> pool = new ComponentPool<BasePowerup>(1, prefab, BaseRaceManager.I.worldBuilder.transform);
			BubblePowerup bubble = (BubblePowerup)pool.Pop();
			List<bool> hints = new List<bool>();
			bubble.Init(hints.Add);
			bubble.OnSpawn(new Vector3(RaceObstacleKindTests.kAhead, 0f, 0f));
			List<bool> shield = new List<bool>();
			Action<bool> onShield = shield.Add;
			BubblePowerup.onStateChange += onShield;
			try
			{
				RaceStage.Send(bubble, "OnTriggerEnter2D", Taker());
				Assert.True(BubblePowerup.isBeingUsed);
				Assert.Equal(new[] { true }, hints);
				Assert.Equal(new[] { true }, shield);

				RaceStage.Send(body, "OnTriggerEnter2D", RaceObstacleKindTests.Spawn<RandomBoxObstacle>(boxes).GetComponent<Collider2D>());
				Assert.Equal(0, vehicle.damage);
				EngineLoop.Step(kDeltaTime);
				Assert.False(BubblePowerup.isBeingUsed);
				Assert.Equal(new[] { true, false }, shield);

				RaceStage.Send(body, "OnTriggerEnter2D", RaceObstacleKindTests.Spawn<RandomBoxObstacle>(boxes).GetComponent<Collider2D>());
				Assert.Equal(1, vehicle.damage);
			}
			finally
			{
				BubblePowerup.onStateChange -= onShield;
			}
		}

		// A mushroom the vehicle's taker touches pays one into the slot's money, and is spent: its collider goes off (the engine
		// sends no more contacts); another trigger than a taker (KCR's box) pays nothing.
		[Fact]
		public void AMushroomTakenPaysOneIntoTheSlotsMoney()
		{
			ComponentPool<BaseObstacle> boxes = Boxes();
			// The start's races have a stand-in mushroom generator, which lays none: the mushroom's prefab as its asset holds it.
			UsualMushroomController prefab = RaceStage.Prefab<UsualMushroomController>("Mushroom");
			ComponentPool<UsualMushroomController> pool = new ComponentPool<UsualMushroomController>(1, prefab, BaseRaceManager.I.worldBuilder.transform);
			UsualMushroomController mushroom = pool.Pop();
			mushroom.Spawn(new Vector2(RaceObstacleKindTests.kAhead, 1f));
			EngineLoop.Step(kDeltaTime);
			int money = ItemManager.I.money;
			Collider2D collider = (Collider2D)Fields.Get(mushroom, "_collider");
			Assert.True(collider.enabled);

			RaceStage.Send(mushroom, "OnTriggerEnter2D", RaceObstacleKindTests.Spawn<RandomBoxObstacle>(boxes).GetComponent<Collider2D>());
			Assert.Equal(money, ItemManager.I.money);
			RaceStage.Send(mushroom, "OnTriggerEnter2D", Taker());
			Assert.Equal(money + 1, ItemManager.I.money);
			Assert.Equal(money + 1, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.False(collider.enabled);
		}
	}
}
