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

		// A game in the rocky mountains whose goat is tamed (RML's goat talk tames it: LandingPetTests): the race started from
		// RML's repair box brings the goat, made hidden under the race's pet controller; the horn pick-up weighs while the goat
		// waits and comes along the track; the car takes it, the goat shows and runs, and the horn weighs nothing more. The
		// goat comes from behind the screen's left edge, runs past the car and keeps ahead of it; its horns ram the obstacles'
		// damagers they meet, and its run ends by its preset (four works done it falls and is left behind; its 30 s up it
		// leaves): it hides while the car races on.
		[Fact]
		public void ThePetTheLandingGaveComesInTheRaceWhenTheCarTakesTheHornAndDoesItsWork()
		{
			// The track is drawn at random: one seed, under which the horn comes and the goat's run ends before a third hit.
			UnityEngine.Random.InitState(5);
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName.value = BiomeName.RockyMountains;
					slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
				}, typed);
				PetManager.I.UnlockAndSelect(PetName.Goat);
				SceneLoadManager.I.LoadScene(SceneName.RML);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.RML.ToString() && RML_Manager.I != null, kDeltaTime, 600));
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

				string faults = RacePetTests.TakeHorn(goat);
				Assert.True(goat.gameObject.activeSelf);
				Assert.True(controller.isPetRunning);
				Assert.Equal(PetName.Goat, controller.lastRunningPet);
				Assert.Equal(0f, horn.probabilityFactor);

				// It comes from behind the car, runs past it and keeps 0.7 ahead of it (its preset's offset) for two seconds.
				Transform car = BaseRaceManager.I.vehicle.transform;
				Transform body = goat.transform;
				Assert.True(body.position.x < car.position.x);
				float ahead = 0f;
				for (int i = 0; i < 20 && ahead < 0.6f; i++)
				{
					faults += RaceDriveTests.Drive(0.5f);
					ahead = body.position.x - car.position.x;
				}
				Assert.True(ahead >= 0.6f, "the goat is " + ahead + " ahead of the car");
				faults += RaceDriveTests.Drive(2f, () => Assert.InRange(body.position.x - car.position.x, 0.4f, 1f));

				// Its horns ram the damagers they meet (the hit particles play); its run ends by its works or its time (the last
				// fall left behind the screen's left edge), and it hides.
				ParticleSystem hit = (ParticleSystem)Fields.Get(goat, "_hitParticles");
				bool rammed = false;
				for (int i = 0; i < 90 && goat.isRunning; i++)
				{
					faults += RaceDriveTests.Drive(0.5f, () => rammed |= hit.isPlaying);
				}
				Assert.True(faults.Length == 0, faults);
				Assert.True(rammed);
				Assert.False(goat.isRunning);
				Assert.False(goat.gameObject.activeSelf);
				Assert.False(controller.isPetRunning);
				Assert.Equal(SceneName.RMR.ToString(), SceneManager.GetActiveScene().name);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// A game in Kele City whose robot is tamed (KCL's story gives it): KCR, loaded through the game's scene switch, brings
		// it, and the car takes the horn. The robot flies in from the screen's top left to its place above the car; a damage
		// the car takes from KCR's boxes while the robot is there, its beam repairs (its preset's two seconds' healing).
		[Fact]
		public void TheRobotTheHornCallsRepairsTheCar()
		{
			// The track is drawn at random: one seed, under which a box hits the car once the robot is there. Bumpers held (as
			// the shop sells them) and used till the robot is in its place: the boxes they break don't crash the car.
			UnityEngine.Random.InitState(3);
			TypedLines tools = new TypedLines();
			BossScenes.BootIntoSlot(slot => slot.biomeName.value = BiomeName.KeleCity, tools);
			PetManager.I.UnlockAndSelect(PetName.Robot);
			ItemManager.I.SetModItemAmount(ModificatorName.Bumper, 12);
			BaseRaceManager race = BossScenes.Load<BaseUsualRaceManager>(SceneName.KCR);
			RobotRacePet robot = Assert.IsType<RobotRacePet>(Assert.Single(((Transform)Fields.Get(race.petController, "_root")).GetComponentsInChildren<BaseRacePet>(true)));
			string faults = RacePetTests.TakeHorn(robot, tools);
			Assert.True(race.petController.isPetRunning);

			Transform car = race.vehicle.transform;
			Func<float> off = () => Vector2.Distance(robot.transform.position, (Vector2)car.position + new Vector2(0.32f, 0.5f));
			faults += RaceDriveTests.Drive(10f, until: () => off() <= 0.1f, tools: tools);
			Assert.True(off() <= 0.1f, "the robot is " + off() + " off its place");

			// Once the car bears a damage, the robot's beam takes it away.
			bool repaired = false;
			int last = race.vehicle.damage;
			faults += RaceDriveTests.Drive(30f, () =>
			{
				repaired |= last == 1 && race.vehicle.damage == 0;
				last = race.vehicle.damage;
			}, until: () => repaired);
			tools.lines.CompleteAdding();
			Assert.True(faults.Length == 0, faults);
			Assert.True(repaired);
		}

		// The race is driven until the horn pick-up, drawn at random among the others, comes and is taken (the pet hidden till
		// then); returns what was logged as a fault. With tools, Use is typed every two seconds.
		private static string TakeHorn(BaseRacePet pet, TypedLines tools = null)
		{
			bool taken = false;
			Action onTake = () => taken = true;
			HornPowerup.onTake += onTake;
			string faults = "";
			try
			{
				for (int i = 0; i < 120 && !taken; i++)
				{
					faults += RaceDriveTests.Drive(tools == null ? 0.5f : 2f, () => Assert.True(taken || !pet.gameObject.activeSelf), tools: tools);
				}
			}
			finally
			{
				HornPowerup.onTake -= onTake;
			}
			Assert.True(taken, "no horn taken in " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "; " + faults);
			return faults;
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
