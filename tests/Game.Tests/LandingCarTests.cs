using System;
using DALRITRO.Landings;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using static LandingStoryTests;

	[Collection("Engine")]
	public class LandingCarTests : SaveFolderTest
	{
		// Back from a race on the first landing, the car is towed in while the repair box waits. Pressing the box stops
		// the tow and the car stands broken (the box asks for repair); the next press repairs it (the box says go). Three
		// kicks break it again; repaired once more, it is kept repaired in the slot when the player leaves for the menu.
		[Fact]
		public void TheRepairBoxStopsTheTowAndRepairsTheCarWhichKicksBreak()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
			SaveManager.I.activeSlot.isCarRepaired = false;
			Boot();
			int broken = 0, repaired = 0;
			Action onBroken = () => broken++, onRepair = () => repaired++;
			LND_CarManager.onBroken += onBroken;
			LND_CarManager.onRepair += onRepair;
			try
			{
				Load(SceneName.NFL);
				LND_BaseRepairBox box = (LND_BaseRepairBox)Get(NFL_Manager.I, "_repairBox");
				Assert.Equal(LND_RepairBoxState.Wait, Get(box, "_state"));

				box.OnPress();
				Assert.Equal(1, broken);
				Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));
				Assert.NotNull(((Transform)Get(NFL_Manager.I, "_car._repairBoxParent")).GetComponentInChildren<LND_CarController>());

				box.OnPress();
				Assert.Equal(1, repaired);
				Assert.Equal(LND_RepairBoxState.Go, Get(box, "_state"));

				LND_CarController car = (LND_CarController)Get(NFL_Manager.I, "_car._car");
				car.OnKickEvent();
				car.OnKickEvent();
				Assert.Equal(1, broken);
				car.OnKickEvent();
				Assert.Equal(2, broken);
				Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));

				box.OnPress();
				Assert.Equal(2, repaired);
				Load(SceneName.Master);
				Assert.True(SaveManager.I.activeSlot.isCarRepaired);
			}
			finally
			{
				LND_CarManager.onBroken -= onBroken;
				LND_CarManager.onRepair -= onRepair;
			}
		}

		// A slot driving the ghost car, back on the first landing from a race: the start's landing spawns the ghost car,
		// whose body hides while its spirit flies it to the repair box; there the car stands broken (the box asks for
		// the repair) and the repair brings the body back.
		[Fact]
		public void TheGhostCarIsFlownToTheRepairBoxByItsSpirit()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
			SaveManager.I.activeSlot.carName = CarName.Ghost;
			Boot();

			Load(SceneName.NFL);
			GameObject body = (GameObject)Get(NFL_Manager.I, "_car._car._subRoot");
			LND_BaseRepairBox box = (LND_BaseRepairBox)Get(NFL_Manager.I, "_repairBox");
			Assert.False(body.activeSelf);
			Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));

			box.OnPress();
			Assert.True(body.activeSelf);
			Assert.Equal(LND_RepairBoxState.Go, Get(box, "_state"));
		}

		// A slot as KCB's win leaves it (the desert its new biome, DDL at its arrival, the car not the ghost car): DDL waits for the
		// car's restore. The repair box, pressed by typed lines, locks the world and sends the car spirit to the kit, whose
		// restore (its clip's events) brings the car back; the Raimond's talk of the restore, its lines advanced by Use, ends
		// it: the car restored in the slot, the world given back, and the repair box starts DDR.
		[Fact]
		public void TheRepairBoxRestoresDDLsCarAndThenStartsTheRace()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.DustyDesert;
					slot.isNewBiome = true;
				}, typed);
				SceneLoadManager.I.LoadScene(SceneName.DDL);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "DDL", BossScenes.kDeltaTime, 600));
				Frames(3);
				SlotBiomeData.PersistentBiomeData.DD.Landing save = SaveManager.I.activeSlot.persistentBiomeData.dd.landing;
				LND_WorldZone world = Object.FindObjectOfType<LND_WorldZone>();
				GameObject car = ((Component)Get(DDL_Manager.I, "_car._car")).gameObject;
				Assert.Equal(DDL_SceneState.CarRestore, save.sceneState.value);
				Assert.False(car.activeSelf);

				typed.Type("Down");
				typed.Type("Use");
				Frames(3);
				Assert.False(world.isUnlocked);
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => save.carRestored && world.isUnlocked, BossScenes.kDeltaTime, 60);
				}, BossScenes.kDeltaTime, 20));
				Assert.Equal(DDL_SceneState.AfterCarRestore, save.sceneState.value);
				Assert.True(car.activeSelf);

				typed.Type("Down");
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "DDR", BossScenes.kDeltaTime, 150);
				}, BossScenes.kDeltaTime, 10));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// Back from a race on NFL by typed lines: the repair box stops the tow and repairs the car, whose repair clip's end
		// starts its engine (after the ignition); after a visit to the shop the repaired car's go starts the race (the task
		// reminder's No first, when it asks).
		[Fact]
		public void AfterARepairAndAShopVisitTheRepairBoxStartsTheRace()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual, typed);
				Load(SceneName.NFL);
				foreach (string line in new[] { "Down", "Use", "Use" })
				{
					typed.Type(line);
					Frames(3);
				}
				AudioSource engine = (AudioSource)Get(NFL_Manager.I, "_car._car._audioControl._engineSource");
				Assert.True(EngineLoop.RunUntil(() => engine.isPlaying, BossScenes.kDeltaTime, 180));

				typed.Type("Up");
				Frames(3);
				typed.Type("Use");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "NFS", BossScenes.kDeltaTime, 600));
				Frames(3);
				typed.Type("Back");
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "NFL", BossScenes.kDeltaTime, 600));
				Frames(3);
				typed.Type("Down");
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "NFR", BossScenes.kDeltaTime, 150);
				}, BossScenes.kDeltaTime, 3));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// The scene switch to a scene of the start, and its first frames.
		private static void Load(SceneName scene)
		{
			SceneLoadManager.I.LoadScene(scene);
			Frames(3);
		}
	}
}
