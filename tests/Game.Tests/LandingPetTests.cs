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
		// next visit the landing's tame pet manager has the goat out of its owner as the pet it shows, and the world's pet
		// bag is reached by typed lines and opens the pet inventory, the goat in its slot, worn, until Back. With the owl
		// tamed before it, in WFL the bag's Left moves from the goat's slot to the owl's (past the locked ferret and fox),
		// Use wears the owl, and on Back the owl flies in, alights and greets.
		[Fact]
		public void TheGoatTamedOnItsLandingIsSelectedAndShownOnTheNextVisit()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName.value = BiomeName.RockyMountains;
					slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
					slot.persistentBiomeData.wf.landing.sceneState = WFL_SceneState.Usual;
				}, typed);
				SaveSlot slot = SaveManager.I.activeSlot;
				PetManager.I.UnlockAndSelect(PetName.Owl);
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

				// The pet bag, now shown, is left of the inventory bag (which the backpack's key reaches); its press opens it.
				foreach (string line in new[] { "Key_I", "Left", "Use" })
				{
					typed.Type(line);
					Frames(3);
				}
				Assert.True((bool)Get(LND_PetInventory.I, "_isOpen"));
				Assert.True(((GameObject)Get(LND_PetInventory.I.slots[(int)PetName.Goat], "_equipMarkObject")).activeSelf);
				typed.Type("Back");
				Frames(3);
				Assert.False((bool)Get(LND_PetInventory.I, "_isOpen"));

				SceneLoadManager.I.LoadScene(SceneName.WFL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.WFL.ToString() && WFL_Manager.I != null, kDeltaTime, 600));
				Frames(3);
				foreach (string line in new[] { "Key_I", "Left", "Use", "Left", "Left", "Left", "Use", "Back" })
				{
					typed.Type(line);
					Frames(3);
				}
				Assert.Equal(PetName.Owl, PetManager.I.selectedPetName);
				LND_TameOwl owl = (LND_TameOwl)Get(WFL_Manager.I, "_tamePetManager._current._pet");
				LND_DialogueManager dialogues = (LND_DialogueManager)Get(WFL_Manager.I, "_dialogueManager");
				Assert.True(EngineLoop.RunUntil(() => dialogues.IsBusy((LND_BaseDialogueServer)Get(WFL_Manager.I, "_tamePetManager._dialogueServer")), kDeltaTime, 600));
				Assert.Equal(TamePetState.In, Get(owl, "_state"));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// A new game in Kele City with the robot tamed: KCL, loaded from the start, plays its arrival by itself; the talk's
		// end has the robot drive in, and its arrival picks its greeting for the biome (refused, the callboard open) with no fault.
		[Fact]
		public void TheTamedRobotDrivesInAndGreetsAfterKCLsArrival()
		{
			BossScenes.BootIntoSlot(slot => slot.biomeName.value = BiomeName.KeleCity);
			PetManager.I.UnlockAndSelect(PetName.Robot);
			SceneLoadManager.I.LoadScene(SceneName.KCL);
			string faults = RaceDriveTests.Drive(5f);
			Assert.True(faults.Length == 0, faults);
			Assert.Equal(KCL_SceneState.Usual, SaveManager.I.activeSlot.persistentBiomeData.kc.landing.sceneState.value);
			LND_TameRobot robot = (LND_TameRobot)Get(KCL_Manager.I, "_tamePetManager._current._pet");
			Assert.Equal(TamePetState.In, Get(robot, "_state"));
			Assert.True(robot.gameObject.activeInHierarchy);
		}

		// A desert game past the chameleon's meet (DDL at Usual, its car restored): two visits to DDS by DDL's shop
		// button (`Use`), each wearing the other of Chu's looks by typed lines and left by `Back`, bring DDL back at the
		// chameleon's unlock.
		[Fact]
		public void TwoOutfitChangesInDDSAfterTheMeetBringTheChameleonsUnlock()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName.value = BiomeName.DustyDesert;
					slot.persistentBiomeData.dd.landing.sceneState = DDL_SceneState.Usual;
					slot.persistentBiomeData.dd.landing.carRestored = true;
				}, typed);
				SaveSlot slot = SaveManager.I.activeSlot;
				SceneLoadManager.I.LoadScene(SceneName.DDL);
				Reach(SceneName.DDL);
				foreach (string[] lines in new[] { new[] { "NextItem", "NextItem", "Down", "Use" }, new[] { "NextItem", "NextItem", "Use" } })
				{
					Assert.Equal(DDL_SceneState.Usual, slot.persistentBiomeData.dd.landing.sceneState.value);
					ChuSkinName worn = slot.chuSkinName.value;
					typed.Type("Use");
					Reach(SceneName.DDS);
					foreach (string line in lines)
					{
						typed.Type(line);
						Frames(3);
					}
					Assert.NotEqual(worn, slot.chuSkinName.value);
					typed.Type("Back");
					Reach(SceneName.DDL);
				}
				Assert.Equal(DDL_SceneState.ChameleonUnlock, slot.persistentBiomeData.dd.landing.sceneState.value);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		private static void Reach(SceneName scene)
		{
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), kDeltaTime, 600));
			Frames(3);
		}

		private static void Visit()
		{
			SceneLoadManager.I.LoadScene(SceneName.RML);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.RML.ToString() && RML_Manager.I != null, kDeltaTime, 600));
			Frames(3);
		}
	}
}
