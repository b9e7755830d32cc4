using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceVehicleTests : SaveFolderTest
	{
		/// <summary>A vehicle prefab as the VehicleContainer lists it: named by its car, with the two seats.</summary>
		internal static WheelVehicleController VehiclePrefab(CarName carName)
		{
			WheelVehicleController vehicle = RaceStage.Prefab<WheelVehicleController>(carName.ToString());
			Fields.Set(vehicle, "_carName", (CarNameStableEnum)carName);
			Seat[] seats = new Seat[2];
			for (int i = 0; i < seats.Length; i++)
			{
				seats[i] = new Seat();
				Fields.Set(seats[i], "_name", (PlayerName)i);
				RaceStage.Fill(seats[i], vehicle.transform, 1);
			}
			Fields.Set(vehicle, "_seats", seats);
			return vehicle;
		}

		/// <summary>A rider prefab; its crash object holds the body and collider it throws.</summary>
		private static T Rider<T>(string name) where T : BaseDriverController
		{
			T rider = RaceStage.Prefab<T>(name);
			GameObject crash = (GameObject)Fields.Get(rider, "_crashControllerObject");
			crash.AddComponent<Rigidbody2D>();
			crash.AddComponent<BoxCollider2D>();
			return rider;
		}

		/// <summary>The hand-built race stage's vehicle loader (for the tests still on RaceStage): the container of two cars, the riders' container, the camera's follower.</summary>
		internal static UsualVehicleLoader Loader(KCR_Manager manager)
		{
			GameObject root = new GameObject("VehicleLoader");
			root.SetActive(false);
			UsualVehicleLoader loader = root.AddComponent<UsualVehicleLoader>();
			VehicleContainer vehicles = ScriptableObject.CreateInstance<VehicleContainer>();
			Fields.Set(Fields.Get(vehicles, "_vehicles"), "_list", new BaseVehicleController[] { VehiclePrefab(CarName.Handicraft), VehiclePrefab(CarName.Ghost) });
			// The engine enables an asset after deserializing it: the list is read then.
			RaceStage.Enable(vehicles);
			Fields.Set(loader, "_vehicleContainer", vehicles);
			Fields.Set(loader, "_follower", manager.camera.follower);
			DriverLoader drivers = RaceStage.Child<DriverLoader>(root.transform, "DriverLoader", 0);
			DriverContainer riders = ScriptableObject.CreateInstance<DriverContainer>();
			Fields.Set(riders, "_chuDriverPrefab", Rider<ChuDriverController>("Chu"));
			Fields.Set(riders, "_broDriverPrefab", Rider<BroDriverController>("Bro"));
			Fields.Set(riders, "_chuSpeechBubbleHolderPrefab", RaceStage.Prefab<FlectiveSpeechBubbleHolder>("ChuBubble"));
			Fields.Set(riders, "_broSpeechBubbleHolderPrefab", RaceStage.Prefab<FlectiveSpeechBubbleHolder>("BroBubble"));
			Fields.Set(drivers, "_drivers", riders);
			Fields.Set(drivers, "_slideParticlesPrefab", EngineLoop.CreatePrefab("SlideParticles"));
			Fields.Set(loader, "_driverLoader", drivers);
			RaceStage.Fill(loader, root.transform, 1);
			root.SetActive(true);
			Fields.Set(manager, "_vehicleLoader", loader);
			return loader;
		}

		// The damage the slot carries from a boss win is put back on the car only in the new biome's first race: KCR loaded
		// from the start with a damage carried, first as the new biome's race, then as a later one.
		[Fact]
		public void CarriedDamageIsRestoredOnlyWhenEnteringANewBiome()
		{
			BossScenes.BootIntoSlot(slot => slot.biomeName = BiomeName.KeleCity);
			SaveSlot slot = SaveManager.I.activeSlot;
			slot.vehicleDamage = 1;

			slot.isNewBiome = true;
			Assert.Equal(1, BossScenes.Load<KCR_Manager>(SceneName.KCR).vehicle.damage);

			slot.isNewBiome = false;
			BaseRaceManager first = BaseRaceManager.I;
			SceneLoadManager.I.LoadScene(SceneName.KCR);
			Assert.True(EngineLoop.RunUntil(() => first == null && BaseRaceManager.I?.vehicle != null, BossScenes.kDeltaTime, 600));
			Assert.Equal(0, BaseRaceManager.I.vehicle.damage);
		}
	}
}
