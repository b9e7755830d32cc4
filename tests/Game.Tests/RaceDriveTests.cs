// Usual races from the program's start, driven by the engine stand-in's physics: the car drives along the track, meets the
// biome's obstacles, the selected quest's obstacles come, the weather and the reactions play, and the race ends in the landing.
using System;
using System.IO;
using System.Linq;
using Weather;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public partial class RaceDriveTests : SaveFolderTest
	{
		// The car drives on along the ground, which is laid on ahead of it, and the camera keeps up with it; it meets KCR's
		// boxes and takes a damage from each, and the ones left behind the camera go back to their pool (driven to the second
		// hit: the third crashes the car).
		[Fact]
		public void TheCarDrivesAlongTheTrackAndTakesDamageFromTheObstacles()
		{
			UnityEngine.Random.InitState(5);
			Race(BiomeName.KeleCity, SceneName.KCR);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			int hits = 0;
			vehicle.onUsualDamage += damager => hits++;

			string faults = Drive(20f, null, null, () => hits >= 2 && UnityEngine.Object.FindObjectsOfType<BaseObstacle>(true).Any(o => o.isInPool));

			Assert.True(faults.Length == 0, faults);
			float x = vehicle.transform.position.x;
			Assert.True(x > 15f, "x = " + x);
			Assert.InRange(vehicle.transform.position.y, 0f, 1f);
			Assert.InRange(BaseRaceManager.I.camera.transform.position.x, x - 2f, x);
			SWR_SurfacePlank[] planks = ((Component)BaseRaceManager.I.worldBuilder.surfaceGenerator).GetComponentsInChildren<SWR_SurfacePlank>();
			Assert.True(planks.Max(p => p.end.x) > x + 4f);
			Assert.True(hits >= 2, "hits = " + hits);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<BaseObstacle>(true), o => o.isInPool);
		}

		// With the ashberries selected in Winter Forest, their clusters come among WFR's snowdrifts; each berry the car picks
		// is a step of the quest, kept in the slot once a crash ends the race back in the landing.
		[Fact]
		public void ASelectedQuestsObstaclesComeAndThePickedOnesCountInTheSlot()
		{
			// The track is drawn at random: one seed, so that each run lays the same clusters.
			UnityEngine.Random.InitState(7);
			Race(BiomeName.WinterForest, SceneName.WFR, QuestName.WF_Ashberries);

			string faults = Drive(30f);

			Assert.True(faults.Length == 0, faults);
			Quest quest = SaveManager.I.activeSlot.questStorage.quests[QuestName.WF_Ashberries];
			int done = quest.doneStepCount;
			Assert.True(done >= 1, "done = " + done);
			// Its third hit crashes the car (its animator's crash clip); the thrown Chu slides and his fail ends the race.
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.WFL, kDeltaTime, 60 * 90));
			EngineLoop.Reset();
			quest = SaveManager.I.activeSlot.questStorage.quests[QuestName.WF_Ashberries];
			Assert.Equal(done, quest.doneStepCount);
		}

		// Another biome's selected quest lays its own obstacles among the race's (the dew's and feathers' clusters the game's
		// code counts nowhere; the others are done by a quest power-up), and the biome's obstacle kinds come too (DDR's: the
		// stone box, the bones pit and the cactus totem). In SWR the player types Use while a totem or box is 2.5 to 5 units
		// ahead and no bumper is out (a press while one is on only shakes the slot): the bumper breaks it; the
		// thorns pit and a sundew are the car's two hits before the last kind is laid.
		[Theory]
		[InlineData(BiomeName.NightForest, SceneName.NFR, QuestName.NF_RareTrees, "SnowdriftObstacle,WoodenTotemObstacle")]
		[InlineData(BiomeName.Steppe, SceneName.STR, QuestName.ST_Dew, "RandomBoxObstacle,MoleObstacle")]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Feathers, "RandomBoxObstacle")]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_Frogs, "RockBoxObstacle,WoodenTotemObstacle")]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_MushroomJuice, "RandomBoxObstacle,BarrelsTotemObstacle")]
		[InlineData(BiomeName.Swamp, SceneName.SWR, QuestName.SW_Gifts, "RandomBoxObstacle,ThornsPitObstacle,SwampTotemObstacle")]
		[InlineData(BiomeName.DustyDesert, SceneName.DDR, QuestName.NONE, "RandomBoxObstacle,BonesPitObstacle,CactusTotemObstacle")]
		public void EachBiomesSelectedQuestAndObstacleKindsAreLaid(BiomeName biome, SceneName scene, QuestName name, string kinds)
		{
			// The track is drawn at random: one seed, so that each run lays the same obstacles.
			UnityEngine.Random.InitState(5);
			TypedLines tools = scene is SceneName.STR or SceneName.GFR or SceneName.DDR or SceneName.SWR ? new TypedLines() : null;
			Race(biome, scene, name, tools);
			int frame = 0;
			bool laid = name == QuestName.NONE;
			System.Collections.Generic.HashSet<string> seen = new System.Collections.Generic.HashSet<string>();

			string faults = Drive(30f, () =>
			{
				if (++frame % 20 == 0)
				{
					foreach (BaseObstacle obstacle in UnityEngine.Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
					{
						laid |= obstacle is BaseQuestObstacle && ((BaseQuestObstacle)obstacle).questName == name;
						seen.Add(obstacle.GetType().Name);
						BaseVehicleController car = BaseRaceManager.I.vehicle;
						float ahead = obstacle.transform.position.x - car.transform.position.x;
						if (scene == SceneName.SWR && obstacle is SwampTotemObstacle or RandomBoxObstacle && ahead is > 2.5f and < 5f
							&& !car.modificatorController.GetModificator(ModificatorName.Bumper).isUsed)
						{
							tools.Type("Use");
						}
					}
				}
			}, null, () => laid && !kinds.Split(',').Except(seen).Any(), tools: scene == SceneName.SWR ? null : tools);

			Assert.True(faults.Length == 0, faults);
			Assert.True(laid);
			Assert.Empty(kinds.Split(',').Except(seen));
		}

		// A race draws its weather and day part: cloudy by day or rainy in the evening; the car takes a rain drum along the
		// track and the rain begins; the start's reaction speaks a line through the rider's bubble.
		[Fact]
		public void TheRainDrumTakenBeginsTheRainAndTheStartReactionSpeaks()
		{
			Race(BiomeName.NightForest, SceneName.NFR);
			WeatherController weather = WeatherController.I;
			DayPart dayPart = weather.dayPartHandler.currentDayPart;
			Assert.Contains(weather.firstWeather.type, new[] { WeatherType.Cloudy, WeatherType.Rain });
			Assert.Equal(weather.firstWeather.type == WeatherType.Rain ? DayPart.Evening : DayPart.Day, dayPart);

			bool taken = false, rain = false, spoken = false;
			Action<bool> onDrum = state => taken |= state;
			RainyPowerup.onStateChange += onDrum;
			string faults;
			try
			{
				faults = Drive(20f, () =>
				{
					rain |= taken && weather.Get(WeatherType.Rain).state;
					spoken |= BaseRaceManager.I.reactionController.dialoguePlayer.isPlaying;
				}, null, () => rain && spoken);
			}
			finally
			{
				RainyPowerup.onStateChange -= onDrum;
			}

			Assert.True(faults.Length == 0, faults);
			Assert.True(rain);
			Assert.True(spoken);
		}
	}
}
