using System;
using DALRITRO.Utilities;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePetTests : SaveFolderTest, IDisposable
	{
		// The pets' presets (Resources): the owl, the fox and Random, all locked.
		public RacePetTests()
		{
			RaceStage.Open();
			PetPresetContainer presets = ScriptableObject.CreateInstance<PetPresetContainer>();
			Fields.Set(Fields.Get(presets, "_pets"), "_list", new[] { Preset(PetName.Owl), Preset(PetName.Fox), Preset(PetName.Random) });
			Resources.Register("ScriptableObjects/PetPresetContainer", presets);
		}

		private static PetPreset Preset(PetName name)
		{
			PetPreset preset = ScriptableObject.CreateInstance<PetPreset>();
			RaceStage.Fill(preset, null, 0);
			Fields.Set(preset, "_petName", (PetNameStableEnum)name);
			Fields.Set(preset, "_state", PetState.Locked);
			return preset;
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		// The race's pet controller as the race scene holds it, with a container of the fox and the owl prefabs.
		private static RacePetController PetController(KCR_Manager manager)
		{
			Fields.Set(manager.worldBuilder, "_obstacleGenerator", new GameObject("Obstacles").AddComponent<ObstacleGenerator>());
			RacePetContainer pets = ScriptableObject.CreateInstance<RacePetContainer>();
			Fields.Set(Fields.Get(pets, "_pets"), "_list", new BaseRacePet[] { RaceStage.Prefab<FoxRacePet>("Fox"), RaceStage.Prefab<OwlyRacePet>("Owl") });
			RaceStage.Enable(pets);
			GameObject holder = new GameObject("Pets");
			holder.SetActive(false);
			RacePetController controller = holder.AddComponent<RacePetController>();
			Fields.Set(controller, "_petContainer", pets);
			RaceStage.Fill(controller, holder.transform, 1);
			holder.SetActive(true);
			return controller;
		}

		// The pet the slot selected (PetManager over PetServer) is the one the race's pet controller brings: the owl
		// out of the container of fox and owl, made hidden under the controller's root; the horn taken, it shows and works.
		[Fact]
		public void TheRaceBringsTheSelectedPetHiddenUntilTheHornCallsIt()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			Fields.Set(manager, "_vehicle", RaceVehicleTests.Loader(manager).Load());
			RacePetController controller = PetController(manager);
			Transform root = (Transform)Fields.Get(controller, "_root");

			Assert.False(PetManager.I.IsAvailable(PetName.Owl));
			PetManager.I.UnlockAndSelect(PetName.Owl);
			Assert.Equal(PetName.Owl, PetManager.I.selectedPetName);

			controller.Init();
			Assert.True(controller.isPetAvailable);
			BaseRacePet[] made = root.GetComponentsInChildren<BaseRacePet>(true);
			OwlyRacePet owl = Assert.IsType<OwlyRacePet>(Assert.Single(made));
			Assert.False(owl.gameObject.activeSelf);
			Assert.False(controller.hasPetRun);

			// The horn pick-up is what calls the pet: the generator weighs its prefab while a pet waits; taken, it runs the
			// pet, and then weighs nothing.
			Fields.Set(manager, "_petController", controller);
			HornPowerup prefab = RaceStage.Prefab<HornPowerup>("Horn");
			prefab.InitPrefab();
			ComponentPool<BasePowerup> pool = new ComponentPool<BasePowerup>(1, prefab, manager.worldBuilder.transform);
			HornPowerup horn = (HornPowerup)pool.Pop();
			horn.Init(hinted => { });
			horn.OnSpawn(new Vector3(4f, 0f, 0f));
			Assert.Equal(1f, prefab.probabilityFactor);
			Collider2D taker = new GameObject("VehicleTaker") { tag = "CollectableTaker" }.AddComponent<BoxCollider2D>();
			Fields.Set(taker.gameObject.AddComponent<VehicleCollectableTaker>(), "_vehicle", manager.vehicle);
			RaceStage.Send(horn, "OnTriggerEnter2D", taker);

			Assert.True(owl.gameObject.activeSelf);
			Assert.Equal(0f, prefab.probabilityFactor);
			Assert.True(controller.isPetRunning);
			Assert.Equal(PetName.Owl, controller.lastRunningPet);
			EngineLoop.Run(3, RaceStage.kDeltaTime);
			Assert.True(controller.isPetRunning);
		}

		// Random can't be taken while no pet is unlocked; taken after the owl, it is the one selected in the slot (the
		// owl deselected, the fox still locked) and stays so when the slot is read again. The race's pet controller
		// then makes the unlocked owl (the container has no Random prefab) and runs it.
		[Fact]
		public void RandomIsSavedAsTheSelectionAndTheRaceBringsAnUnlockedPetForIt()
		{
			PetManager.I.UnlockAndSelect(PetName.Random);
			Assert.Equal(PetName.NONE, PetManager.I.selectedPetName);
			Assert.False(PetManager.I.IsAvailable(PetName.Random));

			PetManager.I.UnlockAndSelect(PetName.Owl);
			PetManager.I.UnlockAndSelect(PetName.Random);
			SaveManager.I.SelectSlot(SaveManager.I.activeSlotID, true);
			Assert.Equal(PetName.Random, PetManager.I.selectedPetName);
			Assert.Equal(PetName.Owl, Assert.Single(PetManager.I.unlockedPets).petName);
			var saved = SaveManager.I.activeSlot.petStorage.pets;
			Assert.Equal(PetState.Selected, saved[PetName.Random].state);
			Assert.Equal(PetState.Deselected, saved[PetName.Owl].state);
			Assert.Equal(PetState.Locked, saved[PetName.Fox].state);

			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			Fields.Set(manager, "_vehicle", RaceVehicleTests.Loader(manager).Load());
			RacePetController controller = PetController(manager);
			Fields.Set(manager, "_petController", controller);

			controller.Init();
			Assert.True(controller.isPetAvailable);
			OwlyRacePet owl = Assert.IsType<OwlyRacePet>(Assert.Single(((Transform)Fields.Get(controller, "_root")).GetComponentsInChildren<BaseRacePet>(true)));
			Assert.False(owl.gameObject.activeSelf);

			controller.Run();
			Assert.True(owl.gameObject.activeSelf);
			Assert.True(controller.isPetRunning);
		}
	}
}
