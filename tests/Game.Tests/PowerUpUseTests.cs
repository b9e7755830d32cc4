// The race's backpack from the start: what the slot bought in the shop or its main quest gives is drawn into the power-up slots and used there.
using System;
using System.Linq;
using DALRITRO.Items;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class PowerUpUseTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kBrake = 101, kGhost = 201;

		// The slot made, the start booted, the items bought in the first shop, NFR loaded and driven to the bag's showing (a
		// second after the start).
		private static void Race(TypedLines typed, params int[] bought)
		{
			BossScenes.BootIntoSlot(null, typed);
			foreach (int item in bought)
			{
				ItemManager.I.AlterShopItemState(item);
			}
			SceneLoadManager.I.LoadScene(SceneName.NFR);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == SceneName.NFR.ToString(), kDeltaTime, 600));
			EngineLoop.RunUntil(() => false, kDeltaTime, 120);
		}

		// Two brakes and the ghost car bought: the race drives the ghost; its bag draws both brakes into its power-up slots;
		// the typed Use presses the highlighted slot, which brakes the car and takes one brake off the slot.
		[Fact]
		public void ABoughtBrakeIsDrawnIntoTheBagAndATypedUseBrakesTheCar()
		{
			TypedLines typed = new TypedLines();
			try
			{
				PowerUpUseTests.Race(typed, kBrake, kBrake, kGhost);
				InventoryModificatorSlotsController slots = RaceInventory.I.slotsController;
				Assert.Equal(2, slots.countUsedSlots);
				Assert.False(NFR_Manager.I.modificatorGenerator.canGenerate);

				typed.Type("Use");
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				BaseVehicleController vehicle = NFR_Manager.I.vehicle;
				Assert.Equal(CarName.Ghost, vehicle.carName);
				Assert.True(vehicle.modificatorController.GetModificator(ModificatorName.Brake).isUsed);
				Assert.Equal(1, ItemManager.I.GetModItem(ModificatorName.Brake).amount);
				Assert.Equal(1, slots.countUsedSlots);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// The young trees a race saw are forgotten as its manager goes (it clears the visible quest obstacles), in every race:
		// a later race's sapling flies to a tree of its own track, not to one of an earlier race.
		[Fact]
		public void EveryRacesEndForgetsTheYoungTreesItSaw()
		{
			for (int race = 0; race < 2; race++)
			{
				Quests.ObstacleVisibility<Quests.YoungTreeQuest>.I.Add(null);
				Quests.ObstacleVisibilityManager.I.Clear();
				Assert.Empty(Quests.ObstacleVisibility<Quests.YoungTreeQuest>.I);
			}
		}

		// A quest done by a power-up's animation event: the quest picked on the landing's callboard (its power-up given for its
		// steps), the race started from the landing; once the car nears the quest's obstacle, the typed Use uses the power-up
		// drawn into the highlighted slot, whose clip's event (the axe's chop, the bat's kick, the brush's stroke, the cannon's
		// launch of a carrot or a sapling, the mushroomer's launch of its spear at the mushroom juice's stone, whose mushroom flies
		// to the car; the juicer held out, whose box, on while its Use clip holds, a cactus totem meets; the gift's bucket thrown
		// onto the gift tree's branch) does a step, kept in the slot.
		[Theory]
		[InlineData(BiomeName.NightForest, SceneName.NFL, SceneName.NFR, QuestName.NF_DeadTrees, 2, 0.7f)]
		[InlineData(BiomeName.NightForest, SceneName.NFL, SceneName.NFR, QuestName.NF_Saplings, 3, 6f)]
		[InlineData(BiomeName.WinterForest, SceneName.WFL, SceneName.WFR, QuestName.WF_Snowmen, 2, 0.9f)]
		[InlineData(BiomeName.GreenForest, SceneName.GFL, SceneName.GFR, QuestName.GF_Hares, 3, 2.7f)]
		[InlineData(BiomeName.GreenForest, SceneName.GFL, SceneName.GFR, QuestName.GF_Fawns, 2, 6f)]
		[InlineData(BiomeName.KeleCity, SceneName.KCL, SceneName.KCR, QuestName.KC_MushroomJuice, 0, 4f, 3)]
		[InlineData(BiomeName.DustyDesert, SceneName.DDL, SceneName.DDR, QuestName.DD_CactusJuice, 0, 3f)]
		[InlineData(BiomeName.Swamp, SceneName.SWL, SceneName.SWR, QuestName.SW_Gifts, 0, 1.2f, 13, 6f)]
		public void ATypedUseNearTheQuestsObstacleDoesAStep(BiomeName biome, SceneName landing, SceneName race, QuestName quest, int downs,
			float reach, int seed = 5, float seconds = 20f)
		{
			// The track is drawn at random: one seed, so that each run lays the same obstacles (KCR's seed lays the mushroom
			// juice first; SWR's the gift tree, reached unhurt; the lianas after it would grab the car: a short drive).
			UnityEngine.Random.InitState(seed);
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = biome;
					slot.persistentBiomeData.nf.landing.sceneState = DALRITRO.Landings.NFL_SceneState.Usual;
					slot.persistentBiomeData.wf.landing.sceneState = DALRITRO.Landings.WFL_SceneState.Usual;
					slot.persistentBiomeData.gf.landing.sceneState = DALRITRO.Landings.GFL_SceneState.Usual;
					slot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual;
					slot.persistentBiomeData.sw.landing.sceneState = DALRITRO.Landings.SWL_SceneState.Usual;
					// DDL's car restored (else the repair box's press starts the restoring of the car, which locks the world).
					slot.persistentBiomeData.dd.landing.sceneState = DALRITRO.Landings.DDL_SceneState.Usual;
					slot.persistentBiomeData.dd.landing.carRestored = true;
				}, typed);
				SceneLoadManager.I.LoadScene(landing);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == landing.ToString(), kDeltaTime, 600));
				EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				// The callboard (left of the shop; in KCL, where the tic-tac-toe is left of the shop, left of the repair box), the
				// quest's task, back to the shop and down to the repair box: the first Use stops the tow, the next repairs the car,
				// the one once it works starts the race.
				string[] lines = (landing == SceneName.KCL ? new[] { "Down", "Left", "Use" } : new[] { "Left", "Use" }).Concat(Enumerable.Repeat("Down", downs)).Concat(new[] { "Use", "Back", "Right", "Down" }).ToArray();
				foreach (string line in lines)
				{
					typed.Type(line);
					EngineLoop.RunUntil(() => false, kDeltaTime, 3);
				}
				Assert.Equal(quest, QuestManager.I.mainQuest.questName);
				Assert.True(EngineLoop.RunUntil(() =>
				{
					typed.Type("Use");
					return EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == race.ToString(), kDeltaTime, 150);
				}, kDeltaTime, 10));
				bool used = false;

				string faults = RaceDriveTests.Drive(seconds, () =>
				{
					BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
					if (!used && vehicle != null && UnityEngine.Object.FindObjectsOfType<BaseObstacle>().Any(o => !o.isInPool && (o as IQuestObstacle)?.questName == quest
						&& o.transform.position.x > vehicle.transform.position.x && o.transform.position.x - vehicle.transform.position.x < reach))
					{
						typed.Type("Use");
						used = true;
					}
				});

				Assert.True(faults.Length == 0, faults);
				Assert.True(used);
				Assert.Equal(1, SaveManager.I.activeSlot.questStorage.quests[quest].doneStepCount);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
