using System.Linq;
using DALRITRO.Utilities;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RacePetTests : SaveFolderTest
	{
		/// <summary>KCR loaded from the start (its pets' presets the start's) and the race's pet controller, with a container of
		/// the fox and the owl prefabs, made here: the start's race scenes hold no pet controller nor pet prefabs.</summary>
		private static RacePetController PetController()
		{
			RaceDriveTests.Race(BiomeName.KeleCity, SceneName.KCR);
			RacePetContainer pets = ScriptableObject.CreateInstance<RacePetContainer>();
			Fields.Set(Fields.Get(pets, "_pets"), "_list", new BaseRacePet[] { RaceStage.Prefab<FoxRacePet>("Fox"), RaceStage.Prefab<OwlyRacePet>("Owl") });
			RaceStage.Enable(pets);
			GameObject holder = new GameObject("Pets");
			holder.SetActive(false);
			RacePetController controller = holder.AddComponent<RacePetController>();
			Fields.Set(controller, "_petContainer", pets);
			RaceStage.Fill(controller, holder.transform, 1);
			holder.SetActive(true);
			Fields.Set(BaseRaceManager.I, "_petController", controller);
			return controller;
		}

		// The pet the slot selected (PetManager over PetServer) is the one the race's pet controller brings: the owl
		// out of the container of fox and owl, made hidden under the controller's root; the horn taken by the car, it shows
		// and works.
		[Fact]
		public void TheRaceBringsTheSelectedPetHiddenUntilTheHornCallsIt()
		{
			RacePetController controller = PetController();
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

			// The horn pick-up is what calls the pet: the generator weighs its prefab while a pet waits; taken by the car's
			// collectable taker, it runs the pet, and then weighs nothing. The start's races lay no horn: its prefab is made here,
			// its taking sent as the engine reports the contact.
			HornPowerup prefab = RaceStage.Prefab<HornPowerup>("Horn");
			prefab.InitPrefab();
			ComponentPool<BasePowerup> pool = new ComponentPool<BasePowerup>(1, prefab, BaseRaceManager.I.worldBuilder.transform);
			HornPowerup horn = (HornPowerup)pool.Pop();
			horn.Init(hinted => { });
			horn.OnSpawn(BaseRaceManager.I.vehicle.transform.position + new Vector3(4f, 0f, 0f));
			Assert.Equal(1f, prefab.probabilityFactor);
			BossScenes.Send(horn, "OnTriggerEnter2D", BaseRaceManager.I.vehicle.GetComponentInChildren<VehicleCollectableTaker>().GetComponent<Collider2D>());

			Assert.True(owl.gameObject.activeSelf);
			Assert.Equal(0f, prefab.probabilityFactor);
			Assert.True(controller.isPetRunning);
			Assert.Equal(PetName.Owl, controller.lastRunningPet);
			EngineLoop.Run(3, BossScenes.kDeltaTime);
			Assert.True(controller.isPetRunning);
		}

		// Random can't be taken while no pet is unlocked; taken after the owl, it is the one selected in the slot (the
		// owl deselected, the fox still locked) and stays so when the slot is read again. The race's pet controller
		// then makes the unlocked owl (the container has no Random prefab) and runs it.
		[Fact]
		public void RandomIsSavedAsTheSelectionAndTheRaceBringsAnUnlockedPetForIt()
		{
			RacePetController controller = PetController();
			// The start's pet table lists the six pets and no Random: its preset is added to the start's container here, the
			// slot read anew.
			PetPresetContainer presets = Resources.Load<PetPresetContainer>("ScriptableObjects/PetPresetContainer");
			PetPreset random = ScriptableObject.CreateInstance<PetPreset>();
			RaceStage.Fill(random, null, 0);
			Fields.Set(random, "_petName", (PetNameStableEnum)PetName.Random);
			Fields.Set(random, "_state", PetState.Locked);
			Fields.Set(Fields.Get(presets, "_pets"), "_list", presets.pets.Append(random).ToArray());
			SaveManager.I.SelectSlot(SaveManager.I.activeSlotID, true);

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
