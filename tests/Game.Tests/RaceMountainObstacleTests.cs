// The Rocky Mountains' and Kele City's races from the program's start: with each of their quests selected, the car drives
// over every obstacle kind of the race and the quest's obstacles with no fault, and performs those it performs by itself.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceMountainObstacleTests : SaveFolderTest
	{
		// Each config is drawn at least once in a few others (the race's table), so a minute's drive lays every kind. The car
		// takes the black slime's bubble, presses the salt's detonator, squashes the beetle and fills the guano's indicator; the
		// flying bush (scissors) and the volcanoes (suction) are performed by power-ups.
		[Theory]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Sticks, "FlyingBushQuest", false)]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_BlackSlime, "BlackSlimeQuest", true)]
		[InlineData(BiomeName.RockyMountains, SceneName.RMR, QuestName.RM_Salt, "SaltQuest", true)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Spices, "VolcanoesQuest", false)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_BeetleSlime, "BeetleSlimeQuest", true)]
		[InlineData(BiomeName.KeleCity, SceneName.KCR, QuestName.KC_Guano, "GuanoQuest", true)]
		public void EveryObstacleKindAndTheQuestsObstaclesAreLaidAndMet(BiomeName biome, SceneName scene, QuestName name, string quest, bool performed)
		{
			UnityEngine.Random.InitState(7);
			RaceDriveTests.Race(biome, scene, name);
			string[] kinds = biome == BiomeName.RockyMountains
				? new[] { "RandomBoxObstacle", "RollingStonesObstacle", "BridgeObstacle", quest }
				: new[] { "RandomBoxObstacle", "BarrelsTotemObstacle", "StalactitesObstacle", "CaveObstacle", "BarrelController", "RisingBoxObstacle", quest };
			int frame = 0;
			HashSet<string> seen = new HashSet<string>();

			string faults = RaceDriveTests.Drive(60f, () =>
			{
				if (++frame % 20 == 0)
				{
					seen.UnionWith(Object.FindObjectsOfType<BaseObstacle>().Where(o => !o.isInPool).Select(o => o.GetType().Name));
				}
			});

			Assert.True(faults.Length == 0, faults);
			Assert.Equal(scene, SceneLoadManager.I.currentSceneName);
			Assert.Empty(kinds.Except(seen));
			Assert.Equal(performed, SaveManager.I.activeSlot.questStorage.quests[name].doneStepCount > 0);
		}
	}
}
