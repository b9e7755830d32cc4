// The heavier obstacles and the quests' obstacles of the Green Forest and Steppe races, from the program's start, driven by the
// engine stand-in's physics. The obstacle generator draws its configs at random: a seed makes each run lay the same ones.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class RaceMeadowObstacleTests : SaveFolderTest
	{
		/// <summary>The race loaded from the start (the quest selected) and driven for the seconds: the kinds of the obstacles
		/// laid (looked at every 20 frames) and "hit:" the damagers the car was hit by, with the faults logged. With a pet, its
		/// story point in the slot (unlocked and selected) before the race is loaded.</summary>
		private static HashSet<string> Drive(BiomeName biome, SceneName scene, QuestName quest, float seconds, Func<HashSet<string>, bool> until, bool bumpers, PetName pet = PetName.NONE)
		{
			UnityEngine.Random.InitState(5);
			TypedLines tools = bumpers ? new TypedLines() : null;
			if (pet == PetName.NONE)
			{
				RaceDriveTests.Race(biome, scene, quest, tools);
			}
			else
			{
				BossScenes.BootIntoSlot(slot => slot.biomeName.value = biome, tools);
				PetManager.I.UnlockAndSelect(pet);
				QuestManager.I.SelectMainQuest(quest);
				ItemManager.I.SetModItemAmount(ModificatorName.Bumper, 12);
				BossScenes.Load<BaseUsualRaceManager>(scene);
			}
			HashSet<string> seen = new HashSet<string>();
			int frame = 0;
			string faults = RaceDriveTests.Drive(seconds, () =>
			{
				if (BaseRaceManager.I == null)
				{
					return;
				}
				IVehicleDamager hit = BaseRaceManager.I.vehicle.lastHitDamager;
				if (hit != null)
				{
					seen.Add("hit:" + hit.damagerType);
				}
				if (++frame % 20 == 0)
				{
					foreach (BaseObstacle obstacle in UnityEngine.Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
					{
						seen.Add(obstacle.GetType().Name);
					}
				}
			}, null, () => until(seen), tools: tools);
			Assert.True(faults.Length == 0, faults);
			return seen;
		}

		// Every obstacle kind of the race is laid on the track over a drive, and the car meets the heavier ones and takes their
		// damage: GFR's hedgehogs and fence's vegetables, STR's big goat (woken, it jumps ahead and rams) and fence.
		[Theory]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, "RockBoxObstacle,WoodenTotemObstacle,HedgehogsObstacle,FenceObstacle,hit:Hedgehog,hit:FenceVegetable")]
		[InlineData(BiomeName.Steppe, SceneName.STR, "RandomBoxObstacle,MoleObstacle,BigGoatObstacle,FenceObstacle,hit:Goat,hit:FenceVegetable")]
		public void EveryObstacleKindIsLaidAndTheCarMeetsTheHeavierOnes(BiomeName biome, SceneName scene, string kinds)
		{
			HashSet<string> seen = Drive(biome, scene, QuestName.NONE, 40f, s => !kinds.Split(',').Except(s).Any(), true);

			Assert.Empty(kinds.Split(',').Except(seen));
		}

		// A selected quest's obstacles come among the race's, and the car meets them: the sleeping bear's gong, rung by the car's
		// collectable taker, wakes the bear, a step of the quest in the slot; the hare runs off before the car and escapes, the
		// fawn hides from it (each performed by a power-up: the brush, the carrot); the billboards' wire, taken along, meets its
		// socket, twice (the second lights the pool's billboard again, back from behind the camera; the robot, KCL's story, which
		// the horn taken calls, repairs the car's damages meanwhile, bumpers held and used); the flying hat is taken by the car's
		// collectable taker.
		[Theory]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_BearHouses, "SleepingBearQuest", 1)]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_Hares, "HarePaintQuest", 0)]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_Fawns, "FawnCarrotQuest", 0)]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Billboards, "BillboardsQuest", 2)]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Hat, "HatQuest", 1)]
		public void ASelectedQuestsObstaclesComeAndAreMet(BiomeName biome, SceneName scene, QuestName name, string kind, int done)
		{
			int passed = 0;
			Action<IQuestObstacle> onPass = obstacle => passed += obstacle.questName == name ? 1 : 0;
			QuestObstaclePassInformer.onPass += onPass;
			HashSet<string> seen;
			try
			{
				seen = Drive(biome, scene, name, Math.Max(1, done) * 30f, s => s.Contains(kind) && Steps(name) >= done && passed + Steps(name) >= 1,
					name == QuestName.ST_Billboards, name == QuestName.ST_Billboards ? PetName.Robot : PetName.NONE);
			}
			finally
			{
				QuestObstaclePassInformer.onPass -= onPass;
			}

			Assert.Contains(kind, seen);
			int steps = Steps(name);
			Assert.True(steps >= done, "done = " + steps);
			Assert.True(passed + steps >= 1, "passed = " + passed);
		}

		private static int Steps(QuestName name) => SaveManager.I.activeSlot.questStorage.quests[name].doneStepCount;
	}
}
