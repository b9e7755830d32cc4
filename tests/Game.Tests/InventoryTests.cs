using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.UI;
	using static ShopSceneTests;
	using static Fields;

	/// <summary>
	/// The race backpack as a race scene holds it (RaceInventory with its tool tab, note and power-up slots), over a
	/// booted game whose slot holds brakes and sprays, set up by the race manager's own inventory step.
	/// </summary>
	[Collection("Engine")]
	public class InventoryTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The tools of the Resources folder and the UI sound player, then a game started in slot 1 and the boot.
		public InventoryTests()
		{
			ToolItemPresetContainer tools = ScriptableObject.CreateInstance<ToolItemPresetContainer>();
			Set(Get(tools, "_items"), "_list", new[] { Tool(10, ModificatorName.Brake), Tool(11, ModificatorName.Spray) });
			Resources.Register("ScriptableObjects/ToolItemPresetContainer", tools);
			Resources.Register("Prefabs/Managers/GameUIAudioReceiver", EngineLoop.CreatePrefab("GameUIAudioReceiver").AddComponent<GameUIAudioReceiver>().gameObject);
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			Boot();
		}

		[Fact]
		public void TheBackpackOpensOnTheSlotsToolsAtSlowTimeAndItsBagFillsThePowerUpSlotsFromTheStash()
		{
			ItemManager.I.SetModItemAmount(ModificatorName.Brake, 2);
			ItemManager.I.SetModItemAmount(ModificatorName.Spray, 1);
			(RaceInventory inventory, InventoryToolSlot[] toolSlots) = BuildRace();

			// Shown at the race's start, the bag fills its power-up slots from the stash until the stash is drawn out.
			inventory.ShowBag();
			InventoryModificatorSlotsController slots = inventory.slotsController;
			Assert.Equal(3, slots.countUsedSlots);
			Assert.Equal(new[] { ModificatorName.Brake, ModificatorName.Brake, ModificatorName.Spray },
				slots.slots.Select(s => ((BaseModificator)Get(s.controller, "_modificator")).type).OrderBy(n => n).ToArray());
			Assert.False(((AModificatorGenerator)Get(slots, "_generator")).canGenerate);

			// The bag's button opens the body on the tools tab, one slot per tool the slot holds, and slows time.
			inventory.isLocked = false;
			UIBacklightButton bag = (UIBacklightButton)Get(inventory, "_bagBacklight");
			bag.button.onClick.Invoke();
			Assert.Equal(0.3f, Time.timeScale, 3);
			Assert.Equal(new[] { "2", "1" }, toolSlots.Take(2).Select(s => ((Text)Get(s, "_countText")).text));
			Assert.True(toolSlots[0].gameObject.activeSelf);
			Assert.False(toolSlots[2].gameObject.activeSelf);

			// Its close button closes it and time runs again.
			((UIBacklightButton[])Get(inventory, "_closeBodyBacklights"))[0].button.onClick.Invoke();
			Assert.Equal(1f, Time.timeScale, 3);
		}

		// The race scene's parts the backpack takes: the race manager (left asleep: only its inventory step runs), its
		// zone manager, stash and generator, the vehicle's modificators, and the backpack with its three power-up slots.
		private static (RaceInventory, InventoryToolSlot[]) BuildRace()
		{
			GameObject raceObject = new GameObject("KCR_Manager");
			raceObject.SetActive(false);
			KCR_Manager race = raceObject.AddComponent<KCR_Manager>();
			Set(race, "_zoneManager", new GameObject("Zones").AddComponent<RaceZoneManager>());
			GameObject draw = new GameObject("Modificators");
			UsualModificatorStash stash = draw.AddComponent<UsualModificatorStash>();
			UsualModificatorGenerator generator = draw.AddComponent<UsualModificatorGenerator>();
			Set(generator, "_stash", stash);
			Set(race, "_modificatorStash", stash);
			Set(race, "_modificatorGenerator", generator);

			GameObject vehicleObject = new GameObject("Vehicle");
			vehicleObject.SetActive(false);
			WheelVehicleController vehicle = vehicleObject.AddComponent<WheelVehicleController>();
			ModificatorController modificators = vehicleObject.AddComponent<ModificatorController>();
			Set(modificators, "_persistentModificators", new BaseModificator[] { vehicleObject.AddComponent<BrakeModificator>(), vehicleObject.AddComponent<SprayModificator>() });
			Set(vehicle, "_modificatorController", modificators);
			Set(race, "_vehicle", vehicle);
			modificators.Init(vehicle);

			GameObject root = new GameObject("RaceInventory", typeof(RectTransform));
			root.SetActive(false);
			RaceInventory inventory = root.AddComponent<RaceInventory>();
			Animator body = Child<Animator>(root.transform, "Body");
			body.runtimeAnimatorController = new RuntimeAnimatorController();
			((List<StateMachineBehaviour>)typeof(RuntimeAnimatorController).GetField("behaviours", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(body.runtimeAnimatorController))
				.Add(ScriptableObject.CreateInstance<InventoryCloseStateEnterAnimatorBehaviour>());
			Set(inventory, "_inventoryAnimator", body);
			Set(inventory, "_closeBodyBacklights", new[] { Fill(Child<UIBacklightButton>(root.transform, "Close"), 2) });
			Fill(inventory, 2);
			// Lives are optional and follow the vehicle's damage: this race has none.
			Set(inventory, "_lives", null);

			InventoryToolTab toolTab = Child<InventoryToolTab>(root.transform, "Tools");
			InventoryToolSlot[] toolSlots = new InventoryToolSlot[3];
			for (int i = 0; i < toolSlots.Length; i++)
			{
				toolSlots[i] = Fill(Child<InventoryToolSlot>(toolTab.transform, "ToolSlot" + i), 2);
			}
			Set(toolTab, "_slots", toolSlots);
			Fill(toolTab, 2);
			Set(inventory, "_tabs", new InventoryTabBase[] { toolTab });

			InventoryModificatorSlotsController slotsController = Child<InventoryModificatorSlotsController>(root.transform, "Slots");
			RectTransform[] points = new RectTransform[3];
			InventoryModificatorSlot[] slots = new InventoryModificatorSlot[3];
			for (int i = 0; i < slots.Length; i++)
			{
				points[i] = Child<RectTransform>(slotsController.transform, "Point" + i);
				slots[i] = Child<InventoryModificatorSlot>(slotsController.transform, "Slot" + i);
				Set(slots[i], "_button", slots[i].gameObject.AddComponent<Button>());
				Set(slots[i], "_backlight", Fill(Child<UIBacklightButton>(slots[i].transform, "Backlight"), 2));
			}
			UIModificatorControllerContainer container = ScriptableObject.CreateInstance<UIModificatorControllerContainer>();
			Set(container, "_values", new BaseUIModificatorController[] { Icon(ModificatorName.Brake), Icon(ModificatorName.Spray) });
			typeof(BaseKeyValueContainer<ModificatorName, BaseUIModificatorController>).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(container, null);
			Set(slotsController, "_container", container);
			Set(slotsController, "_points", points);
			Set(slotsController, "_slots", slots);
			Fill(slotsController, 1);

			root.SetActive(true);
			EngineLoop.Step(kDeltaTime);

			// The race's start: the generator first, then the race manager's inventory step.
			generator.Init();
			typeof(BaseRaceManager).GetMethod("InitRaceInventoryComponents", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(race, null);
			return (inventory, toolSlots);
		}

		// A power-up's icon prefab in the slots' container.
		private static BaseUIModificatorController Icon(ModificatorName name)
		{
			GameObject prefab = EngineLoop.CreatePrefab(name + "Icon");
			prefab.AddComponent<RectTransform>();
			UIModificatorController icon = prefab.AddComponent<UIModificatorController>();
			Set(icon, "_name", (ModificatorNameStableEnum)name);
			return Fill(icon, 2);
		}

		private static ToolItemPreset Tool(int id, ModificatorName name)
		{
			ToolItemPreset preset = ScriptableObject.CreateInstance<ToolItemPreset>();
			Set(preset, "_id", id);
			Set(preset, "_cost", 10);
			Set(preset, "_access", ItemAccess.Unlocked);
			Set(preset, "_state", ItemState.Buy);
			Set(preset, "_modName", (ModificatorNameStableEnum)name);
			Set(preset, "_probability", 1f);
			Set(preset, "_isNormalizable", true);
			Set(preset, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			GameObject item = EngineLoop.CreatePrefab(name + "Item");
			SlotItem slotItem = item.AddComponent<SlotItem>();
			Set(slotItem, "_frame", ItemFrame.NONE);
			Set(preset, "_prefab", slotItem);
			return preset;
		}
	}
}
