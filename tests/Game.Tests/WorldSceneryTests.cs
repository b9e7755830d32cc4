using System;
using System.Linq;
using System.Reflection;
using HillInternal;
using HutsInternal;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using DALRITRO.Utilities;
	using UnityEngine;

	/// <summary>A hill's engine triggers as the HillObstacle prefab holds them, and a vehicle riding with its engine on.</summary>
	[Collection("Engine")]
	public class WorldSceneryTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void AHillCutsTheEngineAtItsTopAndRestartsItPastTheDescent()
		{
			// The vehicle (its physics not run here) and its body trigger.
			GameObject vehicleObject = new GameObject("Vehicle");
			vehicleObject.SetActive(false);
			WheelVehicleController vehicle = vehicleObject.AddComponent<WheelVehicleController>();
			vehicle.enabled = false;
			Set(vehicle, "_seats", new Seat[0]);
			Set(vehicle, "_config", ScriptableObject.CreateInstance<VehiclePreset>());
			vehicle.condition = VehicleCondition.Default;
			GameObject body = new GameObject("Body");
			body.tag = CompareTagConsts.kVehicleBody;
			body.transform.SetParent(vehicleObject.transform, false);
			body.AddComponent<Rigidbody2D>();
			Collider2D bodyCollider = body.AddComponent<BoxCollider2D>();
			body.AddComponent<BodyTriggerController>();
			vehicleObject.SetActive(true);

			GameObject hill = new GameObject("Hill");
			HillEngineCutTrigger cut = new GameObject("Cut").AddComponent<HillEngineCutTrigger>();
			Collider2D cutCollider = cut.gameObject.AddComponent<BoxCollider2D>();
			Set(cut, "_trigger", cutCollider);
			HillEngineRestartTrigger restart = new GameObject("Restart").AddComponent<HillEngineRestartTrigger>();
			Collider2D restartCollider = restart.gameObject.AddComponent<BoxCollider2D>();
			Set(restart, "_trigger", restartCollider);
			cut.transform.SetParent(hill.transform, false);
			restart.transform.SetParent(hill.transform, false);
			EngineLoop.Step(kDeltaTime);

			// Anything but the vehicle's body passes the top freely.
			Collider2D stone = new GameObject("Stone").AddComponent<BoxCollider2D>();
			Message(cut, "OnTriggerEnter2D", stone);
			Assert.True(vehicle.condition.isEngineWorking);
			Assert.True(cut.state);

			// The body at the top: the engine is cut, the vehicle coasts to a stop over the deceleration and loses speed control; the trigger is spent.
			Message(cut, "OnTriggerEnter2D", bodyCollider);
			Assert.False(vehicle.condition.isEngineWorking);
			Assert.False(cut.state);
			EngineLoop.Run(200, kDeltaTime);
			Assert.Equal(0f, vehicle.targetSpeed);
			Assert.False(vehicle.condition.isSpeedControllable);

			// Past the descent the body leaves the restart trigger: the engine runs again up to the normal speed.
			Message(restart, "OnTriggerExit2D", bodyCollider);
			Assert.True(vehicle.condition.isEngineWorking);
			Assert.True(vehicle.condition.isSpeedControllable);
			Assert.False(restart.state);
			EngineLoop.Run(120, kDeltaTime);
			Assert.Equal(1.8f, vehicle.normalSpeed);
			Assert.Equal(vehicle.normalSpeed, vehicle.targetSpeed, 3);
		}

		// A hut from the environment generator's pool shows one module of each group (the hidden ones too) at its spawn point,
		// and another one of each group at its next spawn.
		[Fact]
		public void EachHutSpawnShowsOneOtherModuleOfEachGroup()
		{
			GameObject prefab = EngineLoop.CreatePrefab("Hut");
			Hut hut = prefab.AddComponent<Hut>();
			Transform[] groups = new Transform[2];
			for (int g = 0; g < groups.Length; g++)
			{
				groups[g] = new GameObject("Group" + g).AddComponent<HutModuleGroup>().transform;
				groups[g].SetParent(prefab.transform, false);
				for (int m = 0; m < 3; m++)
				{
					GameObject module = new GameObject("Module" + m);
					module.AddComponent<HutModule>();
					module.transform.SetParent(groups[g], false);
					module.SetActive(false);
				}
			}
			groups[1].gameObject.SetActive(false);
			ComponentPool<EnvironmentItem> pool = new ComponentPool<EnvironmentItem>(1, hut, new GameObject("Environment").transform);

			EnvironmentItem spawned = pool.Pop();
			spawned.OnSpawn(new Vector3(12f, 1f, 0f), null);
			Assert.Equal(new Vector3(12f, 1f, 0f), spawned.transform.position);
			int[] shown = Shown(spawned);
			spawned.Recycle();
			Assert.Same(spawned, pool.Pop());
			spawned.OnSpawn(new Vector3(40f, 1f, 0f), null);
			int[] next = Shown(spawned);
			Assert.All(Enumerable.Range(0, 2), g => Assert.NotEqual(shown[g], next[g]));
		}

		/// <summary>The module each group of the hut shows; exactly one per group.</summary>
		private static int[] Shown(Component hut)
		{
			return hut.GetComponentsInChildren<HutModuleGroup>(true).Select(group =>
			{
				HutModule[] modules = group.GetComponentsInChildren<HutModule>(true);
				Assert.Single(modules, module => module.gameObject.activeSelf);
				return Array.FindIndex(modules, module => module.gameObject.activeSelf);
			}).ToArray();
		}

		/// <summary>The engine's trigger message to the component.</summary>
		private static void Message(Component target, string message, Collider2D other)
		{
			target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { other });
		}

	}
}
