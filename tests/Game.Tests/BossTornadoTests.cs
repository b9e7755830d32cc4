// Boss races: the Steppe tornado's attacks, on the boss as the STB scene holds it; its contacts with the car's body are the
// stand-in's physics meeting the parts the test brings onto it.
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
			(STB_TornaBoss boss, BaseVehicleController vehicle) = Tornado();
			TornadoChaser chaser = (TornadoChaser)Fields.Get(Fields.Get(boss, "_attackController"), "_chaser");
			// The chase's duration as the scene sets it.
			Fields.Set(chaser, "_durationRange", new FloatRange(2f, 2f));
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
			Frames(30);
			Touch((Component)Fields.Get(chaser, "_damager"), vehicle);
			Assert.True(EngineLoop.RunUntil(() => !chaser.wait.keepWaiting, BossScenes.kDeltaTime, 10));
			Assert.Equal(1, misses);

			// Cancelled (the boss leaves): no miss either.
			chaser.Run();
			Frames(30);
			chaser.Cancel();
			Assert.True(EngineLoop.RunUntil(() => !chaser.wait.keepWaiting, BossScenes.kDeltaTime, 10));
			Assert.Equal(1, misses);
			Assert.Equal(Point.Distant, boss.destination);
		}
		// The suction slows the rider until its trigger catches the vehicle's body; the rider loses control and is lifted.
		// With the stormshield up the tornado throws the vehicle forward: a miss, control comes back. Without it the vehicle
		// is held, carried and dropped on the damager: no miss.
		[Fact]
		public void TheTornadoSuctionIsAMissOnlyWhenTheStormshieldIsUp()
		{
			(STB_TornaBoss boss, BaseVehicleController vehicle) = Tornado();
			TornadoSucker sucker = (TornadoSucker)Fields.Get(Fields.Get(boss, "_attackController"), "_sucker");
			StormshieldModificator shield = (StormshieldModificator)vehicle.modificatorController.GetModificator(ModificatorName.Stormshield);
			// The lift's timings and end points as the scene sets them.
			Fields.Set(sucker, "_liftGoodDuration", 1f);
			Fields.Set(sucker, "_liftBadDuration", 1f);
			Fields.Set(sucker, "_liftBadAfterDelay", 0.5f);
			Fields.Set(sucker, "_moveForwardDuration", 1f);
			((Transform)Fields.Get(sucker, "_liftEndGoodPoint")).position = new Vector3(3f, 4f, 0f);
			((Transform)Fields.Get(sucker, "_liftEndBadPoint")).position = new Vector3(-3f, 6f, 0f);
			int misses = 0;
			sucker.onMiss += () => misses++;
			Component trigger = (Component)Fields.Get(sucker, "_trigger");

			shield.Use();
			sucker.Run();
			Frames(60);
			Assert.True(vehicle.targetSpeedFactor < 1f);
			Assert.True(vehicle.isControllable);
			Touch(trigger, vehicle);
			EngineLoop.Step(BossScenes.kDeltaTime);
			Assert.False(vehicle.isControllable);
			Assert.Equal(1f, vehicle.targetSpeedFactor);
			Assert.True(EngineLoop.RunUntil(() => !sucker.wait.keepWaiting, BossScenes.kDeltaTime, 120));
			Assert.Equal(1, misses);
			Assert.True(vehicle.isControllable);
			Assert.True(Vector2.Distance(new Vector2(3f, 4f), vehicle.transform.position) < 0.2f);

			// Without the shield: held at the bad end point, carried and dropped; the damager under it ends the attack.
			shield.Unuse();
			sucker.Run();
			EngineLoop.Step(BossScenes.kDeltaTime);
			Touch(trigger, vehicle);
			Frames(80);
			Assert.True(Vector2.Distance(new Vector2(-3f, 6f), vehicle.transform.position) < 0.2f);
			Assert.False(vehicle.isControllable);
			Assert.True(EngineLoop.RunUntil(() => !sucker.wait.keepWaiting, BossScenes.kDeltaTime, 120));
			Touch((Component)Fields.Get(sucker, "_damager"), vehicle);
			Assert.True(vehicle.isControllable);
			Assert.Equal(1, misses);
		}

		// STB from the start: the tornado following the car smashes the obstacles it meets on the road: a totem it reaches
		// collapses whole, a surfaced mole it reaches is knocked down before it hurts the car; either way the obstacle's boss
		// trigger is spent. The test passes the markers the car reaches (the engine's part).
		[Theory]
		[InlineData(typeof(TornadoBossObstacles.STB_TotemObstacle))]
		[InlineData(typeof(TornadoBossObstacles.STB_MoleDamager))]
		public void TheTornadoSmashesTheTotemsAndMolesItMeetsOnTheRoad(System.Type kind)
		{
			// The obstacles are drawn at random: one seed, whose road soon has both kinds.
			UnityEngine.Random.InitState(1);
			BossScenes.BootIntoSlot();
			STB_Manager manager = BossScenes.Load<STB_Manager>(SceneName.STB);
			// The first obstacle of the kind whose boss trigger is armed (the totem laid on the road, the mole surfaced).
			TornadoBossObstacles.STB_ObstacleBossTrigger trigger = null;
			Assert.True(BossScenes.Drive(manager, () =>
			{
				foreach (TornadoBossObstacles.STB_ObstacleBossTrigger each in Object.FindObjectsOfType<TornadoBossObstacles.STB_ObstacleBossTrigger>())
				{
					trigger = trigger ?? (each.state && each.transform.parent.GetComponent(kind) != null ? each : null);
				}
				return trigger != null;
			}, 60));
			Component obstacle = trigger.transform.parent.GetComponent(kind);

			Assert.True(BossScenes.Drive(manager, () => !trigger.state, 10));
			if (obstacle is TornadoBossObstacles.STB_TotemObstacle)
			{
				Assert.All((Obstacles.TotemInternal.BaseTotemPart[])Fields.Get(obstacle, "_parts"), part => Assert.False(part.state));
			}
			else
			{
				Assert.False(((Collider2D)Fields.Get(obstacle, "_collider")).enabled);
				BossScenes.Drive(manager, () => false, 2);
				Assert.NotSame(obstacle, manager.vehicle.lastHitDamager);
			}
		}

		// The start's own run ended (Quit): frames are stepped one by one.
		private static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(BossScenes.kDeltaTime);
			}
		}

		// The part brought onto the vehicle's body: the stand-in's physics reports the contact to both at the next step.
		private static void Touch(Component part, BaseVehicleController vehicle)
		{
			part.transform.position = ((Component)Fields.Get(vehicle, "_bodyTrigger")).transform.position;
			Frames(1);
		}

		// The STB scene from the start (its vehicle's stormshield and the shield's holder as the prefab holds them), and the
		// boss its start set up, revealed at once as the manager's run reveals it (that run stopped).
		private static (STB_TornaBoss, BaseVehicleController) Tornado()
		{
			BossScenes.BootIntoSlot();
			STB_Manager manager = BossScenes.Load<STB_Manager>(SceneName.STB);
			BaseVehicleController vehicle = manager.vehicle;
			manager.StopAllCoroutines();
			STB_TornaBoss boss = (STB_TornaBoss)Fields.Get(manager, "_boss");
			boss.Reveal();
			Assert.Equal(Point.Distant, boss.destination);
			return (boss, vehicle);
		}
	}
}
