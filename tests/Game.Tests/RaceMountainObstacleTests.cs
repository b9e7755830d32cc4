// The Rocky Mountains' and Kele City's races from the program's start: with each of their quests selected, the car drives
// over every obstacle kind of the race and the quest's obstacles with no fault, and performs those it performs by itself or
// by a typed power-up.
using System.Collections.Generic;
using System.Linq;
using Quests.FlyingBushInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceMountainObstacleTests : SaveFolderTest
	{
		// Each config is drawn at least once in a few others (the race's table), so a minute's drive lays every kind. The car
		// takes the black slime's bubble, presses the salt's detonator, squashes the beetle, fills the guano's indicator and
		// picks the flower totem's bud (the flowers the side quest); the sticks' scissors (the quest's power-up) are used by a
		// typed Use as the flying bush comes over the car, their clip's event chopping it; the volcanoes need the suction. The
		// lava lake, KCR's eleventh obstacle, catches the car (it is stuck and the race fails back to KCL). In KCR the player holds
		// bumpers (as the shop sells them) and takes one as a box, totem or the cave's request for it comes.
		[Theory]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Sticks, "FlyingBushQuest", true)]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_BlackSlime, "BlackSlimeQuest", true)]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Salt, "SaltQuest", true)]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Flowers, "FlowerTotemObstacle", true)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Spices, "VolcanoesQuest", false)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_BeetleSlime, "BeetleSlimeQuest", true)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Guano, "GuanoQuest", true)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.NONE, "LavaLakeObstacle", false)]
		public void EveryObstacleKindAndTheQuestsObstaclesAreLaidAndMet(BiomeName biome, SceneName scene, QuestName name, string quest, bool performed)
		{
			TypedLines typed = new TypedLines();
			// The caves' passes, each cave's counted once (at its end).
			List<string> caves = new List<string>();
			System.Action<IObstacle> onPass = o => caves.AddRange(o is Obstacles.CaveObstacle cave ? new[] { cave.GetInstanceID() + "@" + cave.transform.position.x } : new string[0]);
			BaseObstaclePassInformer.onPass += onPass;
			try
			{
				UnityEngine.Random.InitState(biome == BiomeName.RockyMountains ? 7 : name == QuestName.NONE ? 6 : 2);
				BossScenes.BootIntoSlot(slot => slot.biomeName = biome, typed);
				ItemManager.I.SetModItemAmount(ModificatorName.Bumper, biome == BiomeName.KeleCity ? 12 : 0);
				if (name == QuestName.RM_Flowers)
				{
					QuestManager.I.SelectSideQuest(name);
				}
				else
				{
					QuestManager.I.SelectMainQuest(name);
				}
				string[] kinds = biome == BiomeName.RockyMountains
					? new[] { "RandomBoxObstacle", "RollingStonesObstacle", "BridgeObstacle", "FlowerTotemObstacle", quest }
					: new[] { "RandomBoxObstacle", "BarrelsTotemObstacle", "StalactitesObstacle", "CaveObstacle", "BarrelController", "RisingBoxObstacle", quest };
				int frame = 0, used = -60;
				bool caught = false;
				HashSet<string> seen = new HashSet<string>();

				// Driven until every kind is laid and the quest's step done, or a lava lake caught the car.
				System.Func<bool> done = () => caught || quest != "LavaLakeObstacle" && !kinds.Except(seen).Any()
					&& (!performed || SaveManager.I.activeSlot.questStorage.quests[name].doneStepCount > 0);
				string faults = RaceDriveTests.Drive(quest == "LavaLakeObstacle" ? 75f : 60f, () =>
				{
					if (BaseRaceManager.I == null)
					{
						return;
					}
					BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
					caught |= vehicle.state == VehicleState.AlmostStuck && Object.FindObjectsOfType<Obstacles.LakeInternal.LavaLakeObstacle>().Any(o => !o.isInPool);
					// A bush's chop trigger just ahead of the scissors' chop point: the player presses Use.
					ScissorsModificatorHolder scissors = name == QuestName.RM_Sticks ? vehicle.GetComponentInChildren<ScissorsModificatorHolder>() : null;
					float x = scissors != null ? ((Transform)Fields.Get(scissors, "_chopPoint")).position.x : float.NaN;
					if (++frame - used > 60 && Object.FindObjectsOfType<FlyingBushChopTrigger>().Any(t => t.state && t.transform.position.x - x is > 0f and < 1.2f))
					{
						typed.Type("Use");
						used = frame;
					}
					if (biome == BiomeName.KeleCity && frame - used > 8 && !vehicle.modificatorController.GetModificator(ModificatorName.Bumper).isUsed && BoxAhead(vehicle))
					{
						Take(typed, ModificatorName.Bumper);
						used = frame;
					}
					if (frame % 20 == 0)
					{
						seen.UnionWith(Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool).Select(o => o.GetType().Name));
					}
				}, () => BossScenes.Load<BaseUsualRaceManager>(scene), done);

				Assert.True(faults.Length == 0, faults);
				// Caught by a lava lake, the stuck car fails the race back to KCL.
				Assert.True(caught || quest != "LavaLakeObstacle");
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == (caught ? SceneName.KCL : scene), BossScenes.kDeltaTime, 600));
				Assert.Empty(kinds.Except(seen));
				Assert.Equal(performed, name != QuestName.NONE && SaveManager.I.activeSlot.questStorage.quests[name].doneStepCount > 0);
				Assert.Equal(caves.Distinct(), caves);
				Assert.True(biome != BiomeName.KeleCity || caves.Count > 0);
			}
			finally
			{
				BaseObstaclePassInformer.onPass -= onPass;
				typed.lines.CompleteAdding();
			}
		}

		// The lava lake's photo: a car crossing a lava lake unprotected (not invulnerable) unlocks it as it leaves the lake's
		// pass trigger. From KCL by typed lines (the repair box, the race starter), with a propeller bought (as the shop does):
		// the typed Use as a lava lake nears lifts the car over the lava, it lands beyond, and the photo is kept in the slot. The
		// player holds bumpers too and takes one as a box or totem comes.
		[Fact]
		public void APropellerFlightOverALavaLakeUnlocksItsPhoto()
		{
			const int kPropeller = 109;
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.KeleCity;
					slot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual;
				}, typed);
				UnityEngine.Random.InitState(8);
				ItemManager.I.AlterShopItemState(kPropeller);
				ItemManager.I.SetModItemAmount(ModificatorName.Bumper, 12);
				SceneLoadManager.I.LoadScene(SceneName.KCL);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, BossScenes.kDeltaTime, 600));
				typed.Type("Down");
				for (int i = 0; i < 10 && SceneLoadManager.I.currentSceneName != SceneName.KCR; i++)
				{
					typed.Type("Use");
					EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCR, BossScenes.kDeltaTime, 120);
				}
				Assert.Equal(SceneName.KCR, SceneLoadManager.I.currentSceneName);
				Obstacles.LakeInternal.LavaLakeObstacle lake = null;
				bool caught = false, lifted = false;
				int frame = 0, used = -60;

				string faults = RaceDriveTests.Drive(90f, () =>
				{
					BaseVehicleController vehicle = BaseRaceManager.I?.vehicle;
					if (vehicle == null || SceneLoadManager.I.currentSceneName != SceneName.KCR)
					{
						return;
					}
					caught |= vehicle.state == VehicleState.AlmostStuck;
					lifted |= vehicle.modificatorController.GetModificator(ModificatorName.Propeller).isUsed;
					// A lava lake two and a half ahead: the player takes the propeller; a box or totem ahead: a bumper.
					lake ??= Object.FindObjectsOfType<Obstacles.LakeInternal.LavaLakeObstacle>().FirstOrDefault(o => !o.isInPool
						&& o.transform.position.x - vehicle.transform.position.x is > 0f and < 2.5f);
					if (++frame - used > 8 && (lake != null && !lifted || !vehicle.modificatorController.GetModificator(ModificatorName.Bumper).isUsed && BoxAhead(vehicle)))
					{
						Take(typed, lake != null && !lifted ? ModificatorName.Propeller : ModificatorName.Bumper);
						used = frame;
					}
				}, until: () => TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.KC_Photo_LavaLake) == TravelBook.ContentState.Unlocked);

				Assert.True(faults.Length == 0, faults);
				Assert.NotNull(lake);
				Assert.False(caught);
				Assert.Equal(TravelBook.ContentState.Unlocked, TravelBook.TravelBookManager.I.GetContentState(TravelBook.ContentName.KC_Photo_LavaLake));
				Assert.True(SaveManager.I.activeSlot.travelBookStorage.photos.ContainsKey(TravelBook.ContentName.KC_Photo_LavaLake));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		// A box, totem or rising box up to three ahead, or a cave showing the bumper (its request); barrels and stalactites are
		// left to the seed (a bumper does not keep stalactites off the car).
		private static bool BoxAhead(BaseVehicleController vehicle) =>
			Object.FindObjectsOfType<Obstacles.CaveObstacle>().Any(c => !c.isInPool && c.passState == UsualObstaclePassState.Passive
				&& (ModificatorName)Fields.Get(c, "_requestedModificator") == ModificatorName.Bumper)
			|| Object.FindObjectsOfType<Collider2D>().Any(c => c.enabled && VehicleDamagerHelper.GetDamager(c) is IVehicleDamager d && d.damagerGroup == DamagerGroup.Single
				&& d.damagerType is not (DamagerType.SlimedBug or DamagerType.Cave or DamagerType.Stalactite or DamagerType.Barrel)
				&& c.transform.position.x - vehicle.transform.position.x is > 0f and < 3f);

		// The player takes a held tool: Up/Down move the highlight to its slot (full slots are packed toward index 0), Use uses it.
		private static void Take(TypedLines typed, ModificatorName tool)
		{
			InventoryModificatorSlot[] slots = BaseRaceManager.I.masterSlotsController.slots.OfType<InventoryModificatorSlot>().Where(s => s.controller != null).ToArray();
			InventoryModificatorSlot held = slots.FirstOrDefault(s => s.backlight.isCurrent), wanted = slots.FirstOrDefault(s => s.controller.name == tool);
			if (held != null && wanted != null)
			{
				typed.Type(held.controller.name == tool ? "Use" : wanted.index < held.index ? "Up" : "Down");
			}
		}
	}
}
