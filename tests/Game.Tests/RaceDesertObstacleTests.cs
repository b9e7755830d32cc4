// The Dusty Desert's and the Swamp's races from the program's start: their heavier obstacles met by the car, and their
// quests' obstacles (or the race's own part of a quest) performed and counted in the slot.
using System;
using System.IO;
using System.Linq;
using Obstacles;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceDesertObstacleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		/// <summary>A game in slot 1 in the biome, the tools bought (as the shop does), the quest selected (as the board does),
		/// the start booted and the race (or STL, whose repair box the typed lines start it from) loaded. The track is drawn at random: the seed lays the same obstacles each run.</summary>
		private static BaseObstacle Race(TypedLines typed, BiomeName biome, SceneName scene, QuestName quest, int seed, int[] bought)
		{
			UnityEngine.Random.InitState(seed);
			BossScenes.BootIntoSlot(slot => slot.biomeName = biome, typed);
			foreach (int item in bought)
			{
				ItemManager.I.AlterShopItemState(item);
			}
			QuestManager.I.SelectMainQuest(quest);
			if (scene == SceneName.STL)
			{
				SceneLoadManager.I.LoadScene(scene);
				return null;
			}
			BossScenes.Load<BaseUsualRaceManager>(scene);
			return UnityEngine.Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool).OrderBy(o => o.transform.position.x).FirstOrDefault();
		}

		/// <summary>Steps the frames until the condition holds (at most the seconds); returns what was logged as a fault.</summary>
		private static string Drive(float seconds, Func<bool> until)
		{
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			Console.SetError(faults);
			try
			{
				for (int i = 0; i < seconds / kDeltaTime && !until(); i++)
				{
					EngineLoop.Step(kDeltaTime);
				}
			}
			finally
			{
				Console.SetError(stderr);
			}
			return faults.ToString();
		}

		// Each heavier obstacle, the first the seed lays on the track, met by the car: the beetle, the sundews, the piranhas and
		// the liana's rising box hit it once (a damage point, by the damager named; all but the piranhas fail their pass; the
		// rising box's is its hero damager, before it, which the car's body meets first); the quick sand and the lianas slow it
		// to a stop and hold it till it is stuck, which ends the race back in the landing.
		[Theory]
		[InlineData(BiomeName.DustyDesert, SceneName.DDR, 3, "DesertBeetleObstacle", UsualObstaclePassState.Failure, DamagerType.DesertBeetle)]
		[InlineData(BiomeName.DustyDesert, SceneName.DDR, 4, "QuickSandObstacle", null, null)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, 6, "SundewsObstacle", UsualObstaclePassState.Failure, DamagerType.Sundew)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, 8, "PiranhasObstacle", UsualObstaclePassState.Success, DamagerType.Piranhas)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, 2, "LianasObstacle", null, null)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, 10, "LianaRisingBoxObstacle", UsualObstaclePassState.Failure, DamagerType.RisingBoxHero)]
		public void EachHeavierObstacleMetByTheCarDoesWhatItsCodeDoes(BiomeName biome, SceneName scene, int seed, string kind, UsualObstaclePassState? pass, DamagerType? hit)
		{
			BaseUsualObstacle first = (BaseUsualObstacle)Race(null, biome, scene, QuestName.NONE, seed, new int[0]);
			Assert.Equal(kind, first.GetType().Name);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			SceneName landing = scene == SceneName.DDR ? SceneName.DDL : SceneName.SWL;

			string faults = Drive(30f, () => pass == null ? SceneLoadManager.I.currentSceneName == landing : vehicle.transform.position.x > first.transform.position.x + 4f);

			Assert.True(faults.Length == 0, faults);
			if (pass == null)
			{
				Assert.Equal(landing, SceneLoadManager.I.currentSceneName);
				return;
			}
			Assert.Equal(1, vehicle.damage);
			Assert.Equal(hit, vehicle.lastHitDamager.damagerType);
			Assert.Equal(pass, first.passState);
		}

		// A flying beetle (the preset's chase-vs-rise ratio draws the kind at each spawn: spawned again till it flies) met by
		// the car: its vehicle trigger, before it, swaps its running damager for the flying and hero damagers and starts its
		// rise; the first of these the car's body meets explodes it and turns all off: one damage point, its pass failed.
		[Fact]
		public void AFlyingBeetleMetByTheCarGivesOneDamagePoint()
		{
			DesertBeetleObstacle beetle = (DesertBeetleObstacle)RaceObstacleKindTests.Pool<DesertBeetleObstacle>(BiomeName.DustyDesert, SceneName.DDR).Pop();
			Assert.True((float)Fields.Get(Fields.Get(beetle, "_preset"), "_chaseVsRiseRatio") > 0f);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Vector2 point = new Vector2(vehicle.transform.position.x + 10f, vehicle.transform.position.y);
			Assert.True(SurfaceHelper.Sample(ref point));
			for (int i = 0; i < 64 && beetle.type != UsualObstacleType.FlyingBeetle; i++)
			{
				beetle.OnSpawn(point);
			}
			Assert.Equal(UsualObstacleType.FlyingBeetle, beetle.type);

			string faults = Drive(30f, () => vehicle.transform.position.x > beetle.transform.position.x + 4f);

			Assert.True(faults.Length == 0, faults);
			Assert.Equal(1, vehicle.damage);
			Assert.Equal(UsualObstaclePassState.Failure, beetle.passState);
		}

		// The quests' parts in their races, the quest selected: the flowers' cluster the car drives through (six colours in a
		// row); the rain a rain drum on the track begins; the mint the sustained scissors (bought, used by a typed Use before
		// it) cut till its ring is full; the steppe's pants and the swamp's girlfriend, whose scene takes the crash over and
		// ends in the landing (the pants' from STL too, on a seed whose walk crosses a seam of the ground; in STR also on a seed whose big goat, hitting the car before the pants come, counts one pass, and on one whose car crashes past the pants' stop zone, a crash the scene no longer takes over); the battery (drawn for its quest, used by a typed Use) charged by the distance
		// driven. Each counts a step in the slot.
		[Theory]
		[InlineData(BiomeName.Swamp, SceneName.SWR, QuestName.SW_Flowers, 13, 0, 0f)]
		[InlineData(BiomeName.DustyDesert, SceneName.DDR, QuestName.DD_Rain, 10, 0, 0f)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, QuestName.SW_Mint, 13, 118, 9f)]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Pants, 22, 0, 0f)]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Pants, 4, 0, 0f)]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Pants, 12, 0, 0f)]
		[InlineData(BiomeName.Steppe, SceneName.STL, QuestName.ST_Pants, 4, 0, 0f)]
		[InlineData(BiomeName.Swamp, SceneName.SWR, QuestName.SW_Girlfriend, 6, 0, 0f)]
		[InlineData(BiomeName.DustyDesert, SceneName.DDR, QuestName.DD_Battery, 10, 0, 4f)]
		public void EachQuestsPartInItsRaceCountsAStepInTheSlot(BiomeName biome, SceneName scene, QuestName quest, int seed, int bought, float useAt)
		{
			TypedLines typed = new TypedLines();
			try
			{
				Race(typed, biome, scene, quest, seed, bought == 0 ? new int[0] : new[] { bought });
				BaseVehicleController vehicle = BaseRaceManager.I?.vehicle;
				Quest done = SaveManager.I.activeSlot.questStorage.quests[quest];
				string faults = "";
				if (useAt > 0f)
				{
					faults += Drive(10f, () => vehicle.transform.position.x > useAt);
					typed.Type("Use");
				}

				bool subScene = quest == QuestName.ST_Pants || quest == QuestName.SW_Girlfriend;
				// The pants once more in a second race, or in its only one from STL, started from STL's repair box (stop the tow,
				// repair, go).
				int races = quest == QuestName.ST_Pants && scene == SceneName.STR ? 2 : 1;
				for (int race = 0; race < races; race++)
				{
					foreach (string line in race == 0 && scene != SceneName.STL ? new string[0] : "Key_I Down Use Use Use Use".Split(' '))
					{
						faults += Drive(10f, () => DALRITRO.Landings.STL_Manager.I != null) + Drive(1f, () => BaseRaceManager.I != null);
						typed.Type(line);
					}
					faults += Drive(40f, () =>
					{
						// Once the scene unlocks Chu's walk, the player walks him right till the camera meets the stop zone.
						if (subScene && BaseRaceManager.I != null && typed.lines.Count == 0
							&& !((BaseWalkController)Fields.Get(BaseRaceManager.I.vehicle.chuDriver.walk, "_autoWalkController")).isLocked)
						{
							typed.Type("Right");
						}
						return done.doneStepCount > race && (!subScene || BaseRaceManager.I == null);
					});
				}

				Assert.True(faults.Length == 0, faults);
				Assert.Equal(races, done.doneStepCount);
				if (subScene)
				{
					Assert.Equal(biome == BiomeName.Steppe ? SceneName.STL : SceneName.SWL, SceneLoadManager.I.currentSceneName);
				}
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}
}
