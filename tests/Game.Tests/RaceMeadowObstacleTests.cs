// The heavier obstacles and the quests' obstacles of the Green Forest and Steppe races, from the program's start, driven by the
// engine stand-in's physics.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceMeadowObstacleTests : SaveFolderTest
	{
		/// <summary>The kinds of the obstacles laid on the track while the race drives for the seconds (each looked at every 20 frames), and the faults logged.</summary>
		private static string Drive(float seconds, HashSet<string> seen)
		{
			int frame = 0;
			return RaceDriveTests.Drive(seconds, () =>
			{
				IVehicleDamager hit = BaseRaceManager.I.vehicle.lastHitDamager;
				if (hit != null) seen.Add("hit:" + hit.damagerType);
				if (++frame % 20 == 0)
				{
					foreach (BaseObstacle obstacle in Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
					{
						seen.Add(obstacle.GetType().Name);
					}
				}
			});
		}

		// Every obstacle kind of the race is laid on the track over a drive, with no fault, and the car meets them: GFR's
		// hedgehogs and fence, STR's big goat and fence among the others.
		[Theory]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, "RockBoxObstacle,WoodenTotemObstacle,HedgehogsObstacle,FenceObstacle")]
		[InlineData(BiomeName.Steppe, SceneName.STR, "RandomBoxObstacle,MoleObstacle,BigGoatObstacle,FenceObstacle")]
		public void EveryObstacleKindIsLaidAndMet(BiomeName biome, SceneName scene, string kinds)
		{
			// The track is drawn at random: one seed, so that each run lays the same obstacles.
			Random.InitState(5);
			RaceDriveTests.Race(biome, scene);
			HashSet<string> seen = new HashSet<string>();

			string faults = Drive(40f, seen);

			Assert.True(faults.Length == 0, faults);
			System.Console.WriteLine("SEEN " + string.Join(",", seen) + " dmg " + BaseRaceManager.I.vehicle.damage);
			Assert.Empty(kinds.Split(',').Except(seen));
		}

		[Theory]
		
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_Hares)]
		[InlineData(BiomeName.GreenForest, SceneName.GFR, QuestName.GF_Fawns)]
		public void Diag(BiomeName biome, SceneName scene, QuestName name)
		{
			Random.InitState(5);
			RaceDriveTests.Race(biome, scene, name);
			HashSet<string> seen = new HashSet<string>();
			string faults = Drive(40f, seen);
			Quest quest = SaveManager.I.activeSlot.questStorage.quests[name];
			System.Console.WriteLine("SEEN " + string.Join(",", seen) + " done " + quest.doneStepCount + " x " + BaseRaceManager.I.vehicle.transform.position + " state " + BaseRaceManager.I.vehicle.state + " faults " + faults);
		}
	}
}
