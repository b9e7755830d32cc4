using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Obstacles.RockInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePickupTests : SaveFolderTest, IDisposable
	{
		public RacePickupTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The vehicle takes a bubble: it is worn (engine restarted, shield on); the next obstacle hit does no damage and
		// pops it at the frame's end; the hit after that damages again.
		[Fact]
		public void TheBubbleShieldTakesOneObstacleHitAndPops()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			Collider2D taker = new GameObject("VehicleTaker") { tag = "CollectableTaker" }.AddComponent<BoxCollider2D>();
			Fields.Set(taker.gameObject.AddComponent<VehicleCollectableTaker>(), "_vehicle", vehicle);

			BubblePowerup prefab = RaceStage.Prefab<BubblePowerup>("Bubble");
			ComponentPool<BasePowerup> pool = new ComponentPool<BasePowerup>(1, prefab, manager.worldBuilder.transform);
			BubblePowerup bubble = (BubblePowerup)pool.Pop();
			List<bool> hints = new List<bool>();
			bubble.Init(hints.Add);
			bubble.OnSpawn(new Vector3(3f, 0f, 0f));
			List<bool> shield = new List<bool>();
			Action<bool> onShield = shield.Add;
			BubblePowerup.onStateChange += onShield;
			try
			{
				RaceStage.Send(bubble, "OnTriggerEnter2D", taker);
				Assert.True(BubblePowerup.isBeingUsed);
				Assert.Equal(new[] { true }, hints);
				Assert.Equal(new[] { true }, shield);

				RaceStage.Send(body, "OnTriggerEnter2D", Rock("Rock1"));
				Assert.Equal(0, vehicle.damage);
				EngineLoop.Step(RaceStage.kDeltaTime);
				Assert.False(BubblePowerup.isBeingUsed);
				Assert.Equal(new[] { true, false }, shield);

				RaceStage.Send(body, "OnTriggerEnter2D", Rock("Rock2"));
				Assert.Equal(1, vehicle.damage);
			}
			finally
			{
				BubblePowerup.onStateChange -= onShield;
			}
		}

		// A mushroom the riders' taker touches pays one into the slot's money, and is spent: its collider goes off
		// (the engine sends no more contacts); another trigger than a taker pays nothing.
		[Fact]
		public void AMushroomTakenPaysOneIntoTheSlotsMoney()
		{
			KCR_Manager manager = RaceStage.Scene();
			UsualMushroomController prefab = RaceStage.Prefab<UsualMushroomController>("Mushroom");
			ComponentPool<UsualMushroomController> pool = new ComponentPool<UsualMushroomController>(1, prefab, manager.worldBuilder.transform);
			UsualMushroomController mushroom = pool.Pop();
			mushroom.Spawn(new Vector2(2f, 1f));
			EngineLoop.Step(RaceStage.kDeltaTime);
			int money = ItemManager.I.money;
			Collider2D collider = (Collider2D)Fields.Get(mushroom, "_collider");
			Assert.True(collider.enabled);

			RaceStage.Send(mushroom, "OnTriggerEnter2D", new GameObject("Stone").AddComponent<BoxCollider2D>());
			Assert.Equal(money, ItemManager.I.money);
			Collider2D taker = new GameObject("Taker") { tag = "CollectableTaker" }.AddComponent<BoxCollider2D>();
			RaceStage.Send(mushroom, "OnTriggerEnter2D", taker);
			Assert.Equal(money + 1, ItemManager.I.money);
			Assert.Equal(money + 1, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.False(collider.enabled);
		}

		private static Collider2D Rock(string name)
		{
			GameObject gameObject = new GameObject(name) { tag = "Damager" };
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			RaceStage.Fill(gameObject.AddComponent<RockDamager>(), gameObject.transform, 2);
			return collider;
		}
	}
}
