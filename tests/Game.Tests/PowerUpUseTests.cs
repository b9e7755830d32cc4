// The power-up slots of the race backpack over the race stage's loaded vehicle: a slot press uses the power-up on the vehicle.
using System;
using System.Linq;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;
	using static ShopSceneTests;

	[Collection("Engine")]
	public class PowerUpUseTests : SaveFolderTest, IDisposable
	{
		public PowerUpUseTests()
		{
			RaceStage.Open();
			ToolItemPreset brake = ScriptableObject.CreateInstance<ToolItemPreset>();
			Fields.Set(brake, "_id", 10);
			Fields.Set(brake, "_access", ItemAccess.Unlocked);
			Fields.Set(brake, "_state", ItemState.Buy);
			Fields.Set(brake, "_modName", (ModificatorNameStableEnum)ModificatorName.Brake);
			Fields.Set(brake, "_probability", 1f);
			Fields.Set(brake, "_isNormalizable", true);
			Fields.Set(brake, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Fields.Set(Fields.Get(tools, "_items"), "_list", new[] { brake });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);
			Resources.Register("Prefabs/Managers/GameUIAudioReceiver", EngineLoop.CreatePrefab("GameUIAudioReceiver").AddComponent<GameUIAudioReceiver>().gameObject);
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// Two brakes in the slot fill both power-up slots; pressing the highlighted one brakes the vehicle (its target speed
		// falls to the brake's speed), takes one brake from the slot's stock and frees the slot.
		[Fact]
		public void PressingAPowerUpSlotBrakesTheVehicleAndSpendsTheBrake()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			UsualVehicleLoader loader = RaceVehicleTests.Loader(manager);
			// The car prefab's modificators hold the brake, as the vehicle prefab does.
			VehicleContainer vehicles = (VehicleContainer)Fields.Get(loader, "_vehicleContainer");
			BaseVehicleController prefab = ((BaseVehicleController[])Fields.Get(Fields.Get(vehicles, "_vehicles"), "_list")).First(v => v.carName == CarName.Handicraft);
			BrakeModificator brake = prefab.modificatorController.gameObject.AddComponent<BrakeModificator>();
			BrakeModificatorPreset config = ScriptableObject.CreateInstance<BrakeModificatorPreset>();
			Fields.Set(config, "_speed", 2f);
			Fields.Set(config, "_decelerationDuration", 0.5f);
			Fields.Set(config, "_keepDuration", 1f);
			Fields.Set(brake, "_config", config);
			Fields.Set(prefab.modificatorController, "_persistentModificators", new BaseModificator[] { brake });
			BaseVehicleController vehicle = loader.Load();

			// The race's stash, generator and zones, and the backpack's power-up slots with the brake's icon.
			GameObject zones = new GameObject("Zones");
			zones.SetActive(false);
			RaceZoneManager zoneManager = zones.AddComponent<RaceZoneManager>();
			RaceMainZone mainZone = zones.AddComponent<RaceMainZone>();
			Fields.Set(mainZone, "_name", (ZoneNameStableEnum)ZoneName.RaceMain);
			Fill(mainZone, 1);
			Fields.Set(manager, "_zoneManager", zoneManager);
			GameObject draw = new GameObject("Modificators");
			UsualModificatorStash stash = draw.AddComponent<UsualModificatorStash>();
			UsualModificatorGenerator generator = draw.AddComponent<UsualModificatorGenerator>();
			Fields.Set(generator, "_stash", stash);
			GameObject root = new GameObject("RaceInventory", typeof(RectTransform));
			root.SetActive(false);
			RaceInventory inventory = root.AddComponent<RaceInventory>();
			InventoryModificatorSlotsController slots = Child<InventoryModificatorSlotsController>(root.transform, "Slots");
			RectTransform[] points = new RectTransform[2];
			InventoryModificatorSlot[] slotArray = new InventoryModificatorSlot[2];
			for (int i = 0; i < slotArray.Length; i++)
			{
				points[i] = Child<RectTransform>(slots.transform, "Point" + i);
				slotArray[i] = Child<InventoryModificatorSlot>(slots.transform, "Slot" + i);
				Fields.Set(slotArray[i], "_button", slotArray[i].gameObject.AddComponent<Button>());
				Fields.Set(slotArray[i], "_backlight", Fill(Child<UIBacklightButton>(slotArray[i].transform, "Backlight"), 2));
			}
			GameObject iconPrefab = EngineLoop.CreatePrefab("BrakeIcon");
			iconPrefab.AddComponent<RectTransform>();
			UIModificatorController icon = iconPrefab.AddComponent<UIModificatorController>();
			Fields.Set(icon, "_name", (ModificatorNameStableEnum)ModificatorName.Brake);
			UIModificatorControllerContainer container = ScriptableObject.CreateInstance<UIModificatorControllerContainer>();
			Fields.Set(container, "_values", new BaseUIModificatorController[] { Fill(icon, 2) });
			RaceStage.Enable(container);
			Fields.Set(slots, "_container", container);
			Fields.Set(slots, "_points", points);
			Fields.Set(slots, "_slots", slotArray);
			Fill(slots, 1);
			Fill(inventory, 2);
			Fields.Set(inventory, "_lives", null);
			root.SetActive(true);

			// The race's start: the generator, the slots registered with the race's master and fed, and the bag shown.
			ItemManager.I.SetModItemAmount(ModificatorName.Brake, 2);
			generator.Init();
			slots.Init();
			manager.masterSlotsController.Init(stash, generator, vehicle.modificatorController);
			manager.zoneManager.Init();
			slots.RunModificators();
			Assert.Equal(2, slots.countUsedSlots);
			EngineLoop.Step(RaceStage.kDeltaTime);

			InventoryModificatorSlot pressed = (InventoryModificatorSlot)slots.slotToHighlight;
			((Button)Fields.Get(pressed, "_button")).onClick.Invoke();

			Assert.True(vehicle.modificatorController.GetModificator(ModificatorName.Brake).isUsed);
			Assert.Equal(1, ItemManager.I.GetModItem(ModificatorName.Brake).amount);
			Assert.Equal(1, slots.countFreeSlots);
			Assert.Null(pressed.controller);
			EngineLoop.Run(60, RaceStage.kDeltaTime);
			Assert.Equal(2f, vehicle.targetSpeed, 2);
		}
	}
}
