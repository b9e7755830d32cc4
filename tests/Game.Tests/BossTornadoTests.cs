// Boss races: the Steppe tornado's attacks, on the boss as the STB scene holds it.
using System.Collections.Generic;
using TornadoBossInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class BossTornadoTests : SaveFolderTest
	{
		// The chase sends the tornado after the rider for its duration and reports a miss when it runs out; a chase that
		// reaches the rider's body ends at once with no miss, and so does a cancelled one. After each the tornado falls
		// back to its distant point.
		[Fact]
		public void TheTornadoChaseIsAMissOnlyWhenItRunsOutWithoutHittingTheRider()
		{
			BossScenes.BootIntoSlot();
			STB_Manager manager = BossScenes.Load<STB_Manager>(SceneName.STB);
			BaseVehicleController vehicle = BossScenes.HandVehicle(manager);
			// The vehicle's modificators as its prefab holds them: the stormshield the tornado's attacks read, its holder
			// made by the dispatcher from the holder container.
			ModificatorController modificators = vehicle.modificatorController;
			ModificatorHolderContainer holders = ScriptableObject.CreateInstance<ModificatorHolderContainer>();
			RaceStage.Set(RaceStage.Get(holders, "_holders"), "_list", new[] { new ModificatorHolderContainer.Entry { type = ModificatorHelper.GetHolderType(ModificatorName.Stormshield), prefab = RaceStage.Prefab<StormshieldModificatorHolder>("StormshieldHolder") } });
			RaceStage.Enable(holders);
			RaceStage.Set(modificators.gameObject.AddComponent<ModificatorHolderDispatcher>(), "_holderPrefabs", holders);
			// In the prefab the dispatcher sits beside the controller when the controller's Awake takes it: sent again here.
			RaceStage.Send(modificators, "Awake");
			RaceStage.Set(modificators, "_persistentModificators", new BaseModificator[] { RaceStage.Child<StormshieldModificator>(modificators.transform, "Stormshield") });
			modificators.Init(vehicle);
			STB_TornaBoss boss = (STB_TornaBoss)RaceStage.Get(manager, "_boss");
			// As STB_Manager's start and run do: the boss set up, then revealed at its distant point.
			boss.Init(vehicle);
			boss.Reveal();
			Assert.Equal(Point.Distant, boss.destination);
			TornadoChaser chaser = (TornadoChaser)RaceStage.Get(RaceStage.Get(boss, "_attackController"), "_chaser");
			// The chase's duration as the scene sets it.
			RaceStage.Set(chaser, "_durationRange", new FloatRange(2f, 2f));
			int misses = 0;
			chaser.onMiss += () => misses++;

			chaser.Run();
			EngineLoop.Step(BossScenes.kDeltaTime);
			Assert.Equal(Point.AttackChase, boss.destination);
			Assert.True(chaser.wait.keepWaiting);
			Assert.True(EngineLoop.RunUntil(() => !chaser.wait.keepWaiting, BossScenes.kDeltaTime, 300));
			Assert.Equal(1, misses);
			Assert.Equal(Point.Distant, boss.destination);

			// Reaching the rider's body ends the chase: no miss.
			chaser.Run();
			EngineLoop.Run(30, BossScenes.kDeltaTime);
			GameObject body = new GameObject("VehicleBody") { tag = "VehicleBody" };
			RaceStage.Send((Component)RaceStage.Get(chaser, "_damager"), "OnTriggerEnter2D", body.AddComponent<BoxCollider2D>());
			Assert.True(EngineLoop.RunUntil(() => !chaser.wait.keepWaiting, BossScenes.kDeltaTime, 10));
			Assert.Equal(1, misses);

			// Cancelled (the boss leaves): no miss either.
			chaser.Run();
			EngineLoop.Run(30, BossScenes.kDeltaTime);
			chaser.Cancel();
			Assert.True(EngineLoop.RunUntil(() => !chaser.wait.keepWaiting, BossScenes.kDeltaTime, 10));
			Assert.Equal(1, misses);
			Assert.Equal(Point.Distant, boss.destination);
		}
	}
}
