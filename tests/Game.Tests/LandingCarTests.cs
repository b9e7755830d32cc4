using System;
using System.Collections.Generic;
using System.IO;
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
		// A landing (its usual state, co-op open) as the start builds it, by typed lines: the car is towed in while the repair
		// box waits, and the bro's kick (UICancel, player two's as the keyboard is his) finds NFL's mouse or RML's stash, not
		// the towed car. The box stops the tow and repairs the car; then the bro's three kicks at it break it (the box asks
		// for repair) and record BreakCar. Repaired again, three more break it without recording it twice; repaired once
		// more, it is kept repaired in the slot when the player leaves for the menu, BreakCar saved.
		[Theory]
		[InlineData(SceneName.NFL)]
		[InlineData(SceneName.RML)]
		public void TheRepairBoxStopsTheTowAndRepairsTheCarWhichKicksBreak(SceneName scene)
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
			SaveManager.I.activeSlot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;
			SaveManager.I.activeSlot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
			SaveManager.I.activeSlot.coopAccess = CoopAccess.Unlocked;
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				JourneyTests.BootToOpenMenu(typed);
				MasterMenu.I.Hide(0f, true);
				Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, 1f / 60f, 600));
				Load(scene);
				LND_CarManager car = Object.FindObjectOfType<LND_CarManager>();
				LND_BaseRepairBox box = Object.FindObjectOfType<LND_BaseRepairBox>();
				Assert.Equal(LND_RepairBoxState.Wait, Get(box, "_state"));
				Kick(typed);
				Assert.Equal(LND_CarState.IsBeingPulled, Get(car, "_state"));

				Type(typed, "Down", "Use");
				Assert.Equal(LND_RepairBoxState.Repair, Get(box, "_state"));
				List<string> earned = SaveManager.I.achievements.simpleAchievements.keys;
				for (int i = 0; i < 2; i++)
				{
					Type(typed, "Use");
					Assert.Equal((LND_CarState.IsWorking, LND_RepairBoxState.Go), (Get(car, "_state"), Get(box, "_state")));
					Kick(typed);
					Kick(typed);
					Assert.Equal(LND_CarState.IsWorking, Get(car, "_state"));
					Kick(typed);
					Assert.Equal((LND_CarState.IsBroken, LND_RepairBoxState.Repair), (Get(car, "_state"), Get(box, "_state")));
					Assert.Equal(new[] { "BreakCar" }, earned.ToArray());
				}

				Type(typed, "Use");
				Load(SceneName.Master);
				Assert.True(SaveManager.I.activeSlot.isCarRepaired);
				Assert.Contains("BreakCar", File.ReadAllText(this.PathOf("Achievements.json")));
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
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

		// Typed lines, each with its frames.
		private static void Type(TypedLines typed, params string[] lines)
		{
			foreach (string line in lines)
			{
				typed.Type(line);
				Frames(3);
			}
		}

		// The bro's kick, typed; its clip (a second) ends it.
		private static void Kick(TypedLines typed)
		{
			typed.Type("UICancel");
			Frames(75);
		}

		// The scene switch to a scene of the start, and its first frames.
		private static void Load(SceneName scene)
		{
			SceneLoadManager.I.LoadScene(scene);
			Frames(3);
		}
	}
}
