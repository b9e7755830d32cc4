using System;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingPetTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// A game in the rocky mountains whose flower quest the races completed: RML, loaded from the start, plays the
		// goat's unlock talk by itself (the witch doctor's); its end tames the goat, kept selected in the slot. On the
		// next visit the landing's tame pet manager has the goat out of its owner as the pet it shows (instantly once the
		// scene's fade-in ends: nothing in the game's code calls that yet, so it stays hidden here).
		[Fact]
		public void TheGoatTamedOnItsLandingIsSelectedAndShownOnTheNextVisit()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveSlot slot = SaveManager.I.activeSlot;
			slot.biomeName.value = BiomeName.RockyMountains;
			slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
			Boot();
			QuestManager.I.CompleteQuest(QuestName.RM_Flowers);

			Visit();
			Assert.Equal(RML_SceneState.GoatUnlock, slot.persistentBiomeData.rm.landing.sceneState.value);
			Assert.Null(RML_Manager.I.GetComponentInChildren<LND_TameGoat>());
			Assert.True(EngineLoop.RunUntil(() => slot.persistentBiomeData.rm.landing.sceneState.value == RML_SceneState.Usual, kDeltaTime, 900));
			Assert.Equal(PetName.Goat, PetManager.I.selectedPetName);
			Assert.Equal(PetState.Selected, slot.petStorage.pets[PetName.Goat].state);

			Visit();
			LND_TamePetManager pets = (LND_TamePetManager)Get(RML_Manager.I, "_tamePetManager");
			LND_TameGoatOwner owner = Assert.IsType<LND_TameGoatOwner>(Get(pets, "_current"));
			Assert.NotNull(Get(owner, "_pet"));
			Assert.True(((LND_TameGoat)Get(owner, "_pet")).gameObject.activeInHierarchy);
		}

		private static void Visit()
		{
			SceneLoadManager.I.LoadScene(SceneName.RML);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.RML.ToString() && RML_Manager.I != null, kDeltaTime, 600));
			Frames(3);
		}
	}
}
