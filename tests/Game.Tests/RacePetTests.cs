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
		// The pets' presets (Resources): the owl and the fox, both locked.
		public RacePetTests()
		{
			RaceStage.Open();
			PetPresetContainer presets = ScriptableObject.CreateInstance<PetPresetContainer>();
			RaceStage.Set(RaceStage.Get(presets, "_pets"), "_list", new[] { Preset(PetName.Owl), Preset(PetName.Fox) });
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

		// The pet the slot selected (PetManager over PetServer) is the one the race's pet controller brings: the owl
		// out of the container of owl and fox, made hidden under the controller's root; the horn taken, it shows and works.
		[Fact]
		public void TheRaceBringsTheSelectedPetHiddenUntilTheHornCallsIt()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			RaceStage.Set(manager, "_vehicle", RaceVehicleTests.Loader(manager).Load());
			ObstacleGenerator obstacles = new GameObject("Obstacles").AddComponent<ObstacleGenerator>();
			RaceStage.Set(manager.worldBuilder, "_obstacleGenerator", obstacles);

			RacePetContainer pets = ScriptableObject.CreateInstance<RacePetContainer>();
			RaceStage.Set(RaceStage.Get(pets, "_pets"), "_list", new BaseRacePet[] { RaceStage.Prefab<OwlyRacePet>("Owl"), RaceStage.Prefab<FoxRacePet>("Fox") });
			RaceStage.Enable(pets);
			GameObject holder = new GameObject("Pets");
			holder.SetActive(false);
			RacePetController controller = holder.AddComponent<RacePetController>();
			RaceStage.Set(controller, "_petContainer", pets);
			RaceStage.Fill(controller, holder.transform, 1);
			holder.SetActive(true);
			Transform root = (Transform)RaceStage.Get(controller, "_root");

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
			RaceStage.Set(manager, "_petController", controller);
			HornPowerup prefab = RaceStage.Prefab<HornPowerup>("Horn");
			prefab.InitPrefab();
			ComponentPool<BasePowerup> pool = new ComponentPool<BasePowerup>(1, prefab, manager.worldBuilder.transform);
			HornPowerup horn = (HornPowerup)pool.Pop();
			horn.Init(hinted => { });
			horn.OnSpawn(new Vector3(4f, 0f, 0f));
			Assert.Equal(1f, prefab.probabilityFactor);
			Collider2D taker = new GameObject("VehicleTaker") { tag = "CollectableTaker" }.AddComponent<BoxCollider2D>();
			RaceStage.Set(taker.gameObject.AddComponent<VehicleCollectableTaker>(), "_vehicle", manager.vehicle);
			RaceStage.Send(horn, "OnTriggerEnter2D", taker);

			Assert.True(owl.gameObject.activeSelf);
			Assert.Equal(0f, prefab.probabilityFactor);
			Assert.True(controller.isPetRunning);
			Assert.Equal(PetName.Owl, controller.lastRunningPet);
			EngineLoop.Run(3, RaceStage.kDeltaTime);
			Assert.True(controller.isPetRunning);
		}
	}
}
