// The race's backpack from the start: what the slot bought in the shop is drawn into the power-up slots and used there.
using System;
using System.IO;
using System.Linq;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class PowerUpUseTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBrake = 101, kAxe = 103, kGhost = 201;

		// Two brakes and the ghost car bought in the first shop: the race drives the ghost; its bag, shown a second after
		// the start, draws both brakes into its power-up slots; the typed Use presses the highlighted slot, which brakes
		// the car and takes one brake off the slot.
		[Fact]
		public void ABoughtBrakeIsDrawnIntoTheBagAndATypedUseBrakesTheCar()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				ItemManager.I.AlterShopItemState(kBrake);
				ItemManager.I.AlterShopItemState(kBrake);
				ItemManager.I.AlterShopItemState(kGhost);

				SceneLoadManager.I.LoadScene(SceneName.NFR);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				InventoryModificatorSlotsController slots = RaceInventory.I.slotsController;
				Assert.Equal(2, slots.countUsedSlots);
				Assert.False(NFR_Manager.I.modificatorGenerator.canGenerate);

				typed.Type("Use");
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				BaseVehicleController vehicle = NFR_Manager.I.vehicle;
				Assert.Equal(CarName.Ghost, vehicle.carName);
				Assert.True(vehicle.modificatorController.GetModificator(ModificatorName.Brake).isUsed);
				Assert.Equal(1, ItemManager.I.GetModItem(ModificatorName.Brake).amount);
				Assert.Equal(1, slots.countUsedSlots);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		// Every tool the shop sells is a power-up of the car; a bought axe is drawn into the bag and the typed Use swings it
		// (the holder's animator told to use it) and takes it off the slot.
		[Fact]
		public void EveryToolIsAPowerUpOfTheCarAndATypedUseSwingsTheAxe()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				ItemManager.I.AlterShopItemState(kAxe);
				SceneLoadManager.I.LoadScene(SceneName.NFR);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 120);
				ModificatorController modificators = NFR_Manager.I.vehicle.modificatorController;
				foreach (ToolItemPreset tool in Resources.Load<ToolItemPresetContainer>("ScriptableObjects/ToolItemPresetContainer").items)
				{
					Assert.NotNull(modificators.GetModificator(tool.modName));
				}
				Assert.Equal(1, RaceInventory.I.slotsController.countUsedSlots);

				typed.Type("Use");
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				Assert.True(((Animator)Fields.Get(modificators.GetComponentInChildren<AxeModificatorHolder>(), "_animator")).GetBool(Animator.StringToHash("Use")));
				Assert.Equal(0, RaceInventory.I.slotsController.countUsedSlots);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
