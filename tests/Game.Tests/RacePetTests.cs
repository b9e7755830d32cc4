// The pet a landing gave comes in the race: the start's race scenes hold the pet controller, its container of the pets'
// prefabs and the horn pick-up that calls the pet.
using System;
using System.Linq;
using DALRITRO.Landings;
using Race;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class RacePetTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// A game in the rocky mountains whose flower quest the races completed: RML, loaded from the start, plays the goat's
		// unlock talk by itself, whose end tames and selects the goat. The race started from the landing's repair box brings
		// the goat, made hidden under the race's pet controller; the horn pick-up weighs while the goat waits and comes along
		// the track; the car takes it, the goat shows and runs, and the horn weighs nothing more.
		[Fact]
		public void ThePetTheLandingGaveComesInTheRaceWhenTheCarTakesTheHorn()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName.value = BiomeName.RockyMountains;
					slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
				}, typed);
				SaveSlot slot = SaveManager.I.activeSlot;
				QuestManager.I.CompleteQuest(QuestName.RM_Flowers);
				Assert.False(PetManager.I.IsAvailable(PetName.Goat));

				SceneLoadManager.I.LoadScene(SceneName.RML);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.RML.ToString() && RML_Manager.I != null, kDeltaTime, 600));
				Assert.Equal(RML_SceneState.GoatUnlock, slot.persistentBiomeData.rm.landing.sceneState.value);
				Assert.True(EngineLoop.RunUntil(() => slot.persistentBiomeData.rm.landing.sceneState.value == RML_SceneState.Usual, kDeltaTime, 900));
				Assert.Equal(PetName.Goat, PetManager.I.selectedPetName);
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);

				// The repair box, below the shop: its presses start the race.
				typed.Type("Down");
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.RMR.ToString(), kDeltaTime, 150);
				}, kDeltaTime, 10));
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);

				RacePetController controller = BaseRaceManager.I.petController;
				Assert.True(controller.isPetAvailable);
				GoatRacePet goat = Assert.IsType<GoatRacePet>(Assert.Single(((Transform)Fields.Get(controller, "_root")).GetComponentsInChildren<BaseRacePet>(true)));
				Assert.False(goat.gameObject.activeSelf);
				Assert.False(controller.hasPetRun);
				HornPowerup horn = Object.FindObjectsOfType<HornPowerup>(true).Single(p => p.transform.parent.name == "Prefabs");
				Assert.Equal(1f, horn.probabilityFactor);

				bool taken = false;
				Action onTake = () => taken = true;
				HornPowerup.onTake += onTake;
				string faults = "";
				try
				{
					// The pick-ups are drawn at random: the race is driven until the horn comes and is taken, then a second on.
					for (int i = 0; i < 80 && !taken; i++)
					{
						faults += RaceDriveTests.Drive(0.5f, () => Assert.True(taken || !goat.gameObject.activeSelf));
					}
					faults += RaceDriveTests.Drive(1f);
				}
				finally
				{
					HornPowerup.onTake -= onTake;
				}

				Assert.True(faults.Length == 0, faults);
				Assert.True(taken);
				Assert.True(goat.gameObject.activeSelf);
				Assert.True(controller.isPetRunning);
				Assert.Equal(PetName.Goat, controller.lastRunningPet);
				Assert.Equal(0f, horn.probabilityFactor);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// Random can't be taken while no pet is unlocked; taken after the owl, it is the one selected in the slot (the
		// owl deselected, the fox still locked) and stays so when the slot is read again. KCR's pet controller then makes
		// the unlocked owl (the container has no Random prefab) and runs it.
		[Fact]
		public void RandomIsSavedAsTheSelectionAndTheRaceBringsAnUnlockedPetForIt()
		{
			RaceDriveTests.Race(BiomeName.KeleCity, SceneName.KCR);
			RacePetController controller = BaseRaceManager.I.petController;
			// The start's pet table lists the six pets and no Random (SWL's story selects it): its preset is added to the
			// start's container here, the slot read anew.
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

			// The race's start inits the controller: the selection is read as a race loaded now would read it.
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
