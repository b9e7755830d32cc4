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

		// A landing's tame pets: while the robot is locked, its owner stays empty. Tamed (unlocked and selected, as a
		// landing does at the end of its pet's story), it is kept so in the slot, and on the next visit the landing's
		// tame pet manager brings it out, standing at the end of its route.
		[Fact]
		public void ATamedPetIsSelectedInTheSlotAndAppearsOnTheNextVisit()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			PetPreset robot = ScriptableObject.CreateInstance<PetPreset>();
			Set(robot, "_petName", (PetNameStableEnum)PetName.Robot);
			Set(robot, "_state", PetState.Locked);
			Set(robot, "_unlockInBiome", (BiomeNameStableEnum)BiomeName.NightForest);
			PetPresetContainer.PetPresetList list = new PetPresetContainer.PetPresetList();
			Set(list, "_list", new[] { robot });
			PetPresetContainer pets = ScriptableObject.CreateInstance<PetPresetContainer>();
			Set(pets, "_pets", list);
			Resources.Register("ScriptableObjects/PetPresetContainer", pets);
			Boot();

			(LND_TamePetManager first, Transform firstParent) = TamePets();
			first.Init();
			first.AppearInstantlyIfSelected();
			Assert.Equal(0, firstParent.childCount);

			PetManager.I.UnlockAndSelect(PetName.Robot);
			Assert.Equal(PetState.Selected, SaveManager.I.activeSlot.petStorage.pets[PetName.Robot].state);
			Assert.Equal(PetName.Robot, PetManager.I.selectedPetName);

			(LND_TamePetManager next, Transform parent) = TamePets();
			next.Init();
			next.AppearInstantlyIfSelected();
			LND_TameRobot shown = parent.GetComponentInChildren<LND_TameRobot>(true);
			Assert.NotNull(shown);
			Assert.True(shown.gameObject.activeSelf);
			Assert.Equal(TamePetState.In, shown.state);
			Assert.Equal(new Vector3(2f, 0f, 0f), shown.transform.localPosition);
		}

		// The tame pets of a landing as its scene holds them: the robot's owner, its prefab and its route.
		private static (LND_TamePetManager, Transform) TamePets()
		{
			GameObject root = new GameObject("TamePets");
			root.SetActive(false);
			LND_TamePetManager manager = root.AddComponent<LND_TamePetManager>();
			Set(manager, "_dialoguePlayer", root.AddComponent<LND_DialoguePlayer>());
			Set(manager, "_dialogueServer", root.AddComponent<LND_TamePetServer>());

			LND_TameRobot prefab = EngineLoop.CreatePrefab("Robot").AddComponent<LND_TameRobot>();
			Set(prefab, "_animator", prefab.gameObject.AddComponent<Animator>());
			Set(prefab, "_speaker", prefab.gameObject.AddComponent<Speaker>());
			BiomeDialogueContainer.ContainerList greetings = new BiomeDialogueContainer.ContainerList();
			Set(greetings, "_list", new BiomeDialogueContainer.Container[0]);
			Set(prefab, "_dialogueContainer", Container<BiomeDialogueContainer>("_biomeDialogues", greetings));

			GameObject ownerObject = new GameObject("RobotOwner");
			ownerObject.transform.SetParent(root.transform, false);
			LND_TameRobotOwner owner = ownerObject.AddComponent<LND_TameRobotOwner>();
			Set(owner, "_prefab", prefab);
			Transform parent = new GameObject("RobotParent").transform;
			Set(owner, "_parent", parent);
			LND_Route route = ownerObject.AddComponent<LND_Route>();
			Set(route, "_localStartPoint", new Vector3(-2f, 0f, 0f));
			Set(route, "_localEndPoint", new Vector3(2f, 0f, 0f));
			Set(owner, "_route", route);
			LongSpeechBubble bubble = new GameObject("Bubble").AddComponent<LongSpeechBubble>();
			Set(bubble, "_positioner", bubble.gameObject.AddComponent<SideSpeechBubblePositioner>());
			Set(owner, "_speechBubble", bubble);
			Set(manager, "_owners", new LND_TamePetOwnerBase[] { owner });
			root.SetActive(true);
			return (manager, parent);
		}
	}
}
