// The race's backpack from the start: what the slot bought in the shop is drawn into the power-up slots and used there.
using System;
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

		// The slot made, the start booted, the items bought in the first shop, NFR loaded and driven to the bag's showing (a
		// second after the start).
		private static void Race(TypedLines typed, params int[] bought)
		{
			BossScenes.BootIntoSlot(null, typed);
			foreach (int item in bought)
			{
				ItemManager.I.AlterShopItemState(item);
			}
			SceneLoadManager.I.LoadScene(SceneName.NFR);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
			EngineLoop.RunUntil(() => false, kDeltaTime, 120);
		}

		// Two brakes and the ghost car bought: the race drives the ghost; its bag draws both brakes into its power-up slots;
		// the typed Use presses the highlighted slot, which brakes the car and takes one brake off the slot.
		[Fact]
		public void ABoughtBrakeIsDrawnIntoTheBagAndATypedUseBrakesTheCar()
		{
			TypedLines typed = new TypedLines();
			try
			{
				PowerUpUseTests.Race(typed, kBrake, kBrake, kGhost);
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
			}
		}

		// Every tool the shop sells is a power-up of the car; a bought axe is drawn into the bag and the typed Use swings it
		// (the holder's animator told to use it) and takes it off the slot.
		[Fact]
		public void EveryToolIsAPowerUpOfTheCarAndATypedUseSwingsTheAxe()
		{
			TypedLines typed = new TypedLines();
			try
			{
				PowerUpUseTests.Race(typed, kAxe);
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
			}
		}
	}
}
