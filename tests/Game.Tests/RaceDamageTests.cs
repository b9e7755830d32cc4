using System;
using System.Collections.Generic;
using Obstacles.BridgeInternal;
using Obstacles.RockInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceCrashTests : SaveFolderTest
	{
		// A usual race reached from its landing (KCL's repair box, by typed lines): the car drives into the track's boxes,
		// their third hit crashes it (its animator's crash clip), the thrown Chu lands on the ground and slides, and the
		// failed race goes back to the landing.
		[Fact]
		public void ThreeHitsFromTheObstaclesCrashTheCarAndTheRaceFailsBackToTheLanding()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot =>
				{
					slot.biomeName = BiomeName.KeleCity;
					slot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual;
				}, typed);
				SceneLoadManager.I.LoadScene(SceneName.KCL);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, BossScenes.kDeltaTime, 600));
				typed.Type("Down");
				for (int i = 0; i < 10 && SceneLoadManager.I.currentSceneName != SceneName.KCR; i++)
				{
					typed.Type("Use");
					EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCR, BossScenes.kDeltaTime, 120);
				}
				Assert.True(EngineLoop.RunUntil(() => BaseRaceManager.I?.vehicle != null, BossScenes.kDeltaTime, 600));
				BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
				List<IVehicleDamager> hits = new List<IVehicleDamager>();
				vehicle.onUsualDamage += hits.Add;
				List<VehicleState> states = new List<VehicleState>();
				vehicle.onStateChanged += states.Add;

				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, BossScenes.kDeltaTime, 60 * 90));
				Assert.True(hits.Count >= 3, "hits = " + hits.Count);
				Assert.Contains(VehicleState.Crashed, states);
				Assert.Equal(SceneName.KCR, SceneLoadManager.I.previousSceneName);
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}
	}

	[Collection("Engine")]
	public class RaceDamageTests : SaveFolderTest, IDisposable
	{
		public RaceDamageTests()
		{
			RaceStage.Open();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		/// <summary>A damager's collider as the obstacle prefab holds it: tagged Damager.</summary>
		private static Collider2D Damager<T>(string name) where T : Component
		{
			GameObject gameObject = new GameObject(name);
			gameObject.tag = "Damager";
			Collider2D collider = gameObject.AddComponent<BoxCollider2D>();
			RaceStage.Fill(gameObject.AddComponent<T>(), gameObject.transform, 2);
			return collider;
		}

		// Damagers touching the vehicle's body report to its damage handler: single ones (rocks) add a damage point
		// each, a permanent one changes the state: the bridge cliff leaves it almost stuck, no fail; the abyss under it makes it
		// fallen, the fail controller runs with FailType.Fallen and the switcher reloads the race scene.
		[Fact]
		public void SingleDamagersAddDamageAndTheAbyssFailsTheRaceBackToItsScene()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			manager.worldBuilder.Init();
			BodyTriggerController body = (BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger");
			List<IVehicleDamager> damages = new List<IVehicleDamager>();
			vehicle.onUsualDamage += damages.Add;
			List<VehicleState> states = new List<VehicleState>();
			vehicle.onStateChanged += states.Add;
			List<FailType> fails = new List<FailType>();
			manager.failController.onRun += fails.Add;

			Collider2D rock = Damager<RockDamager>("Rock");
			RaceStage.Send(body, "OnTriggerEnter2D", Damager<RockDamager>("Rock1"));
			RaceStage.Send(body, "OnTriggerEnter2D", rock);
			Assert.Equal(2, vehicle.damage);
			Assert.Equal(2, damages.Count);
			Assert.Same(rock.GetComponent<RockDamager>(), vehicle.lastHitDamager);
			// An untagged collider is no damager.
			RaceStage.Send(body, "OnTriggerEnter2D", new GameObject("Stone").AddComponent<BoxCollider2D>());
			Assert.Equal(2, vehicle.damage);

			RaceStage.Send(body, "OnTriggerEnter2D", Damager<BridgeCliffDamager>("Cliff"));
			Assert.Equal(new[] { VehicleState.AlmostStuck }, states);
			Assert.Empty(fails);

			RaceStage.Send(body, "OnTriggerEnter2D", Damager<BridgeAbyssDamager>("Abyss"));
			Assert.Equal(VehicleState.Fallen, states[states.Count - 1]);
			Assert.Equal(new[] { FailType.Fallen }, fails);
			Assert.Equal(2, vehicle.damage);

			// After the eclipse the race scene is loaded anew: the old scene's objects are gone.
			Assert.True(EngineLoop.RunUntil(() => manager == null, RaceStage.kDeltaTime, 300));
			Assert.Equal(SceneName.KCR, SceneLoadManager.I.currentSceneName);
			Assert.Equal(SceneName.KCR, SceneLoadManager.I.previousSceneName);
		}

		// An event that takes a fail over (the gates) disables the fail controller: its listeners still hear the fail,
		// the co-op second player is still made the first, but the race scene is not left.
		[Fact]
		public void ADisabledFailControllerTellsItsListenersButLeavesTheSceneAlone()
		{
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			BaseVehicleController vehicle = RaceVehicleTests.Loader(manager).Load();
			manager.worldBuilder.Init();
			List<FailType> fails = new List<FailType>();
			manager.failController.onPrepare += fails.Add;
			manager.failController.onRun += fails.Add;
			CoopManager.I.state = CoopState.Secondary;

			manager.failController.enabled = false;
			RaceStage.Send((BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger"), "OnTriggerEnter2D", Damager<BridgeAbyssDamager>("Abyss"));
			Assert.Equal(new[] { FailType.Fallen, FailType.Fallen }, fails);
			Assert.Equal(CoopState.Secondary, manager.failController.lastCoopState);
			Assert.Equal(CoopState.Primary, CoopManager.I.state);

			EngineLoop.Run(300, RaceStage.kDeltaTime);
			Assert.True(manager != null);
		}
	}
}
