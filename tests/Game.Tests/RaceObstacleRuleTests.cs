// The rules of the moving obstacle kinds the obstacle generator's pool hands out over the race track: the falling tree,
// the bridge that falls under the vehicle, the stalactites, the hedgehogs, the rolling stones, the desert beetle and the big
// goat; each drives the loaded vehicle's damage handler and the obstacle's pass state.
using System;
using System.Linq;
using DALRITRO.Utilities;
using Obstacles;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class RaceObstacleRuleTests : SaveFolderTest, IDisposable
	{
		private readonly BaseVehicleController vehicle;
		private readonly BodyTriggerController body;
		/// <summary>The vehicle body's trigger collider (tagged VehicleBody).</summary>
		private readonly Collider2D bodyCollider;

		public RaceObstacleRuleTests()
		{
			RaceStage.Open();
			KCR_Manager manager = RaceStage.Scene();
			CarManager.I.carName = CarName.Handicraft;
			this.vehicle = RaceVehicleTests.Loader(manager).Load();
			Fields.Set(manager, "_vehicle", this.vehicle);
			manager.worldBuilder.Init();
			this.body = (BodyTriggerController)Fields.Get(this.vehicle, "_bodyTrigger");
			this.body.tag = "VehicleBody";
			this.bodyCollider = this.body.gameObject.AddComponent<BoxCollider2D>();
		}

		public new void Dispose()
		{
			base.Dispose();
			RaceStage.Close();
		}

		private static ComponentPool<BaseObstacle> Pool(BaseObstacle prefab)
		{
			return new ComponentPool<BaseObstacle>(1, prefab, new GameObject("Obstacles").transform);
		}

		/// <summary>The obstacle out of its pool (OnInstantiate, OnPop), spawned on the track at x 10.</summary>
		private static T Spawn<T>(ComponentPool<BaseObstacle> pool) where T : BaseObstacle
		{
			BaseObstacle obstacle = pool.Pop();
			obstacle.OnSpawn(new Vector2(10f, 0f));
			return (T)obstacle;
		}

		/// <summary>The collider a prefab's Collider2D field names, on the field owner's GameObject (tag given for a damager).</summary>
		private static Collider2D Collider(Component owner, string field, string tag = null)
		{
			if (tag != null)
			{
				owner.tag = tag;
			}
			Collider2D collider = owner.gameObject.AddComponent<BoxCollider2D>();
			Fields.Set(owner, field, collider);
			return collider;
		}

		/// <summary>A damager touching the vehicle body: the body's trigger reports it to the damage handler, the damager hears the body.</summary>
		private void Hit(Component damager)
		{
			RaceStage.Send(this.body, "OnTriggerEnter2D", damager.GetComponent<Collider2D>());
			RaceStage.Send(damager, "OnTriggerEnter2D", this.bodyCollider);
		}

		// The vehicle body entering the tree's trigger makes it fall once (its damager armed, rotated from the start to the end
		// angle); the falling tree hits the body once: a damage point, the pass failed. Respawned, the tree stands harmless again.
		[Fact]
		public void ATreeFallsOnceOnTheVehicleAndHitsItOnce()
		{
			TreefallObstacle prefab = RaceStage.Prefab<TreefallObstacle>("Treefall");
			Collider2D trigger = Collider(prefab, "_trigger");
			Obstacles.TreefallInternal.TreefallDamager damager = (Obstacles.TreefallInternal.TreefallDamager)Fields.Get(prefab, "_damager");
			Collider(damager, "_collider", "Damager");
			TreefallPreset preset = (TreefallPreset)Fields.Get(prefab, "_preset");
			Fields.Set(preset, "_startAngleRange", new FloatRange(-20f, -20f));
			Fields.Set(preset, "_endAngleRange", new FloatRange(-90f, -90f));
			Fields.Set(preset, "_fallCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
			ComponentPool<BaseObstacle> pool = Pool(prefab);
			TreefallObstacle tree = Spawn<TreefallObstacle>(pool);
			damager = (Obstacles.TreefallInternal.TreefallDamager)Fields.Get(tree, "_damager");
			Collider2D hitter = damager.GetComponent<Collider2D>();
			Assert.False(hitter.enabled);
			Assert.Equal(340f, damager.transform.eulerAngles.z, 2);

			RaceStage.Send(tree, "OnTriggerEnter2D", this.bodyCollider);
			Assert.True(hitter.enabled);
			EngineLoop.Run(5, RaceStage.kDeltaTime);
			Assert.Equal(270f, damager.transform.eulerAngles.z, 2);
			this.Hit(damager);
			Assert.Equal(1, this.vehicle.damage);
			Assert.False(hitter.enabled);
			Assert.Equal(UsualObstaclePassState.Failure, tree.passState);
			// The latch: the tree falls once per spawn.
			RaceStage.Send(tree, "OnTriggerEnter2D", this.bodyCollider);
			Assert.False(hitter.enabled);

			tree.Recycle();
			Assert.Same(tree, Spawn<TreefallObstacle>(pool));
			Assert.False(hitter.enabled);
			Assert.True(trigger.enabled);
			Assert.Equal(340f, damager.transform.eulerAngles.z, 2);
			Assert.Equal(UsualObstaclePassState.Success, tree.passState);
		}
	}
}
