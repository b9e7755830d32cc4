// The Rocky Mountains' and Kele City's races from the program's start: with each of their quests selected, the car drives
// over the race's obstacle kinds and the quest's obstacles with no fault.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceMountainObstacleTests : SaveFolderTest
	{
		// The obstacle generator draws its configs at random: one seed, a drive long enough for every kind to be laid and met.
		[Theory]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Sticks, "FlyingBushQuest")]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_BlackSlime, "BlackSlimeQuest")]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Salt, "SaltQuest")]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Spices, "VolcanoesQuest")]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_BeetleSlime, "BeetleSlimeQuest")]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Guano, "GuanoQuest")]
		public void EachObstacleKindAndTheQuestsObstaclesAreLaidAndMet(BiomeName biome, SceneName scene, QuestName name, string quest)
		{
			UnityEngine.Random.InitState(7);
			RaceDriveTests.Race(biome, scene, name);
			string[] kinds = biome == BiomeName.RockyMountains
				? new[] { "RandomBoxObstacle", "RollingStonesObstacle", "BridgeObstacle", quest }
				: new[] { "RandomBoxObstacle", "BarrelsTotemObstacle", "StalactitesObstacle", "CaveObstacle", "BarrelController", "RisingBoxObstacle", quest };
			int frame = 0;
			float x = 0;
			HashSet<string> seen = new HashSet<string>();
			List<string> spawned = new List<string>();
			BaseRaceManager.I.worldBuilder.obstacleGenerator.onSpawn += o => spawned.Add(o.GetType().Name + "@" + (int)o.transform.position.x);

			string faults = RaceDriveTests.Drive(60f, () =>
			{
				if (++frame % 20 == 0)
				{
					x = BaseRaceManager.I.vehicle.transform.position.x;
					foreach (BaseObstacle obstacle in Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool))
					{
						seen.Add(obstacle.GetType().Name);
					}
				}
			});

			Assert.True(faults.Length == 0, faults);
			Assert.True(!kinds.Except(seen).Any(), string.Join(",", seen) + " " + SceneLoadManager.I.currentSceneName + x + " " + string.Join(",", spawned));
		}
	}
}
