// The pet choice "Random" in a race: PetServer keeps it apart from the ordinary pets, and the race's pet controller
// brings one of the unlocked pets in its place.
using System;
using DALRITRO.Utilities;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceRandomPetTests : SaveFolderTest, IDisposable
	{
		// The pets' presets (Resources): the owl, the fox and Random, all locked.
		public RaceRandomPetTests()
		{
			RaceStage.Open();
			PetPresetContainer presets = ScriptableObject.CreateInstance<PetPresetContainer>();
			RaceStage.Set(RaceStage.Get(presets, "_pets"), "_list", new[] { Preset(PetName.Owl), Preset(PetName.Fox), Preset(PetName.Random) });
			Resources.Register("ScriptableObjects/PetPresetContainer", presets);
		}

		private static PetPreset Preset(PetName name)
		{
			PetPreset preset = ScriptableObject.CreateInstance<PetPreset>();
			RaceStage.Fill(preset, null, 0);
			RaceStage.Set(preset, "_petName", (PetNameStableEnum)name);
			RaceStage.Set(preset, "_state", PetState.Locked);
			return preset;
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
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
			RaceStage.Set(manager, "_vehicle", RaceVehicleTests.Loader(manager).Load());
			RaceStage.Set(manager.worldBuilder, "_obstacleGenerator", new GameObject("Obstacles").AddComponent<ObstacleGenerator>());
			RacePetContainer pets = ScriptableObject.CreateInstance<RacePetContainer>();
			RaceStage.Set(RaceStage.Get(pets, "_pets"), "_list", new BaseRacePet[] { RaceStage.Prefab<FoxRacePet>("Fox"), RaceStage.Prefab<OwlyRacePet>("Owl") });
			RaceStage.Enable(pets);
			GameObject holder = new GameObject("Pets");
			holder.SetActive(false);
			RacePetController controller = holder.AddComponent<RacePetController>();
			RaceStage.Set(controller, "_petContainer", pets);
			RaceStage.Fill(controller, holder.transform, 1);
			holder.SetActive(true);
			RaceStage.Set(manager, "_petController", controller);

			controller.Init();
			Assert.True(controller.isPetAvailable);
			OwlyRacePet owl = Assert.IsType<OwlyRacePet>(Assert.Single(((Transform)RaceStage.Get(controller, "_root")).GetComponentsInChildren<BaseRacePet>(true)));
			Assert.False(owl.gameObject.activeSelf);

			controller.Run();
			Assert.True(owl.gameObject.activeSelf);
			Assert.True(controller.isPetRunning);
		}
	}
}
