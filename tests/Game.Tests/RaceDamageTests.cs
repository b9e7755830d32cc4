using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using Obstacles.BridgeInternal;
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
	public class RaceDamageTests : SaveFolderTest
	{
		/// <summary>One of the loaded race's own obstacles of kind T, out of its pool (not laid on the track).</summary>
		internal static T Obstacle<T>() where T : BaseObstacle
		{
			return (T)RaceObstacleKindTests.Pool<T>().Pop();
		}

		/// <summary>The race's box and its bridge (RMR's) out of their pools, the body of its car and the listeners on its damage and state.</summary>
		private static (BodyTriggerController body, BoxObstacle box, BridgeObstacle bridge) Bridge()
		{
			RaceDriveTests.Race(BiomeName.RockyMountains, SceneName.RMR);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			return ((BodyTriggerController)Fields.Get(vehicle, "_bodyTrigger"), Obstacle<RandomBoxObstacle>(), Obstacle<BridgeObstacle>());
		}

		// RMR's damagers touching its car's body report to its damage handler: single ones (the boxes) add a damage point each,
		// a permanent one changes the state: the bridge's cliff leaves it almost stuck, no fail; the abyss under it makes it
		// fallen, the fail controller runs with FailType.Fallen and the switcher goes back to the landing. The contacts are sent
		// as the engine reports them: the stand-in's flat ground under the bridge never lets the car fall into its abyss.
		[Fact]
		public void SingleDamagersAddDamageAndTheAbyssFailsTheRace()
		{
			(BodyTriggerController body, BoxObstacle box, BridgeObstacle bridge) = Bridge();
			BaseRaceManager manager = BaseRaceManager.I;
			BaseVehicleController vehicle = manager.vehicle;
			List<IVehicleDamager> damages = new List<IVehicleDamager>();
			vehicle.onUsualDamage += damages.Add;
			List<VehicleState> states = new List<VehicleState>();
			vehicle.onStateChanged += states.Add;
			List<FailType> fails = new List<FailType>();
			manager.failController.onRun += fails.Add;

			BoxObstacle second = Obstacle<RandomBoxObstacle>();
			BossScenes.Send(body, "OnTriggerEnter2D", box.GetComponent<Collider2D>());
			BossScenes.Send(body, "OnTriggerEnter2D", second.GetComponent<Collider2D>());
			Assert.Equal(2, vehicle.damage);
			Assert.Equal(2, damages.Count);
			Assert.Same(second, vehicle.lastHitDamager);
			// An untagged collider (the box's recycler's) is no damager.
			BossScenes.Send(body, "OnTriggerEnter2D", ((Component)Fields.Get(box, "_recyclerSlave")).GetComponent<Collider2D>());
			Assert.Equal(2, vehicle.damage);

			BossScenes.Send(body, "OnTriggerEnter2D", ((Component)Fields.Get(Fields.Get(bridge, "_cliff"), "_damager")).GetComponent<Collider2D>());
			Assert.Equal(new[] { VehicleState.AlmostStuck }, states);
			Assert.Empty(fails);

			BossScenes.Send(body, "OnTriggerEnter2D", Abyss(bridge));
			Assert.Equal(VehicleState.Fallen, states[states.Count - 1]);
			Assert.Equal(new[] { FailType.Fallen }, fails);
			Assert.Equal(2, vehicle.damage);

			// After the eclipse the landing is loaded: the race's objects are gone.
			Assert.True(EngineLoop.RunUntil(() => manager == null, BossScenes.kDeltaTime, 300));
			Assert.Equal(SceneName.RML, SceneLoadManager.I.currentSceneName);
			Assert.Equal(SceneName.RMR, SceneLoadManager.I.previousSceneName);
		}

		// An event that takes a fail over (the gates) disables the fail controller: its listeners still hear the fail,
		// the co-op second player is still made the first, but the race scene is not left.
		[Fact]
		public void ADisabledFailControllerTellsItsListenersButLeavesTheSceneAlone()
		{
			(BodyTriggerController body, BoxObstacle box, BridgeObstacle bridge) = Bridge();
			BaseRaceManager manager = BaseRaceManager.I;
			List<FailType> fails = new List<FailType>();
			manager.failController.onPrepare += fails.Add;
			manager.failController.onRun += fails.Add;
			CoopManager.I.state = CoopState.Secondary;

			manager.failController.enabled = false;
			BossScenes.Send(body, "OnTriggerEnter2D", Abyss(bridge));
			Assert.Equal(new[] { FailType.Fallen, FailType.Fallen }, fails);
			Assert.Equal(CoopState.Secondary, manager.failController.lastCoopState);
			Assert.Equal(CoopState.Primary, CoopManager.I.state);

			EngineLoop.Run(300, BossScenes.kDeltaTime);
			Assert.True(manager != null);
			Assert.Equal(SceneName.RMR, SceneLoadManager.I.currentSceneName);
		}

		/// <summary>The abyss's damager under the bridge, as the car's body meets it.</summary>
		private static Collider2D Abyss(BridgeObstacle bridge)
		{
			return ((BridgeAbyssDamager)Fields.Get(bridge, "_damager")).collider;
		}
	}
}
