// Usual races loaded from the program's start: the race manager's whole start, the drive, and the way back to the landing.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DALRITRO.Utilities;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class RaceSceneTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		/// <summary>A prefab holding T, its fields filled as the start fills a scene's (table syntax of start/Supplies.cs).</summary>
		private static T Prefab<T>(string name, params string[] fields) where T : Component
		{
			GameObject prefab = EngineLoop.CreatePrefab(name);
			T component = prefab.AddComponent<T>();
			Fill(component, prefab.transform, fields);
			return component;
		}

		private static void Fill(Component component, Transform host, params string[] fields)
		{
			typeof(Start.Supplies).GetMethod("Deserialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { component, 0 });
			typeof(Start.Supplies).GetMethod("FillAll", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { component, host, fields });
		}

		/// <summary>Loads the race through the game's scene switch and runs its first two seconds; returns the faults logged.</summary>
		private static string Load(SceneName scene)
		{
			return Faults(() =>
			{
				SceneLoadManager.I.LoadScene(scene);
				Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == scene.ToString(), kDeltaTime, 600));
				for (int i = 0; i < 120; i++)
				{
					EngineLoop.Step(kDeltaTime);
				}
			});
		}

		/// <summary>Runs the frames; returns what was logged as a fault meanwhile.</summary>
		private static string Faults(Action run)
		{
			TextWriter stderr = Console.Error;
			StringWriter faults = new StringWriter();
			Console.SetError(faults);
			try
			{
				run();
			}
			finally
			{
				Console.SetError(stderr);
			}
			return faults.ToString();
		}

		// Each usual race the program loads from the start runs its manager's whole start with no fault: the slot's car
		// is loaded with both riders seated, the backpack and the world built, the menu's leave-race button shown, and
		// the world builder lays the ground ahead of the car's start.
		[Theory]
		[InlineData(SceneName.NFR)]
		[InlineData(SceneName.WFR)]
		[InlineData(SceneName.GFR)]
		[InlineData(SceneName.STR)]
		[InlineData(SceneName.RMR)]
		[InlineData(SceneName.KCR)]
		[InlineData(SceneName.DDR)]
		[InlineData(SceneName.SWR)]
		public void EveryUsualRaceRunsItsWholeStartFromTheStart(SceneName scene)
		{
			BossScenes.BootIntoSlot();
			CarManager.I.carName = CarName.Ghost;

			string faults = Load(scene);

			Assert.True(faults.Length == 0, scene + ": " + faults);
			BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
			Assert.Equal(CarName.Ghost, vehicle.carName);
			Assert.Same(vehicle, vehicle.GetSeat(PlayerName.Chu).driver.vehicle);
			Assert.Same(vehicle, vehicle.GetSeat(PlayerName.Bro).driver.vehicle);
			Assert.True(MasterMenu.I.leaveRaceButton.state);
			SWR_SurfacePlank[] planks = ((Component)BaseRaceManager.I.worldBuilder.surfaceGenerator).GetComponentsInChildren<SWR_SurfacePlank>();
			Assert.True(planks.Max(p => p.end.x) >= 4f);
		}

		// Leaving a started race from the pause table (confirmed in its popup) tears the race down cleanly and lands in
		// the biome's landing; the race's leave button, shown while it ran, is hidden again.
		[Fact]
		public void LeavingAStartedRaceFromThePauseTableEndsItInItsLanding()
		{
			BossScenes.BootIntoSlot();
			string faults = Load(SceneName.KCR);
			Assert.True(faults.Length == 0, faults);
			Assert.True(MasterMenu.I.leaveRaceButton.state);
			MasterMenuController controller = (MasterMenuController)Fields.Get(MasterMenu.I, "_controller");
			// The menu slid away to its pause table when the journey began.
			MasterMenu.I.SlideDownAndHide();
			Assert.True(EngineLoop.RunUntil(() => MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 300));

			MasterMenu.I.Show();
			controller.ingameTable.ConfirmLeaveRace();
			((UIBacklightButton[])Fields.Get(controller.popupController[MasterMenuPopup.Name.LeaveRace], "_buttons"))[0].button.onClick.Invoke();

			faults = Faults(() => Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, kDeltaTime, 600)));
			Assert.True(faults.Length == 0, faults);
			Assert.True(UnitySemiSingleton<BaseRaceManager>.isDestroyed);
			Assert.False(MasterMenu.I.leaveRaceButton.state);
		}

		// When the ground's path is laid anew from a point on (as an obstacle cancelled there does), the world builder
		// rebuilds the ground and the scenery laid along the same path from that point: each hill stands on the new path.
		// (The start's KCR lays no scenery along the ground's path: the test adds the hills to the scene as it is built.)
		[Fact]
		public void SceneryAlongTheGroundsPathIsRebuiltWithTheGround()
		{
			BossScenes.BootIntoSlot();
			Action<Scene> build = EngineLoop.SceneContent;
			EngineLoop.SceneContent = scene =>
			{
				build(scene);
				foreach (GameObject root in scene.GetRootGameObjects())
				{
					foreach (WorldBuilder builder in root.GetComponentsInChildren<WorldBuilder>(true))
					{
						Fields.Set(builder, "_persistentEnvironmentGenerators", new TickableGenerator[] { Hills(builder) });
						// A track of slopes rising at 10 degrees.
						ScriptableObject slopes = (ScriptableObject)Fields.Get(Fields.Get(builder, "_surfacePathGenerator"), "_proceduralGeneratorPrototype");
						Fields.Set(slopes, "_tilt", 10f);
						RaceStage.Enable(slopes);
					}
				}
			};
			string faults = Load(SceneName.KCR);
			Assert.True(faults.Length == 0, faults);
			WorldBuilder world = BaseRaceManager.I.worldBuilder;
			for (int i = 0; i < 100; i++)
			{
				BaseRaceManager.I.vehicle.transform.position += new Vector3(0.2f, 0f, 0f);
				EngineLoop.Step(kDeltaTime);
			}

			BasePathGenerator path = world.surfacePathGenerator;
			path.DiscardAfter(10f);
			path.GenerateTill(14f);
			world.RebuildSurfaceDependents(10f);

			FrontHillSurfaceSlice[] hills = world.GetComponentsInChildren<FrontHillSurfaceSlice>().Where(h => h.transform.position.x > 10f).ToArray();
			Assert.NotEmpty(hills);
			foreach (FrontHillSurfaceSlice hill in hills)
			{
				Vector2 point = new Vector2(hill.transform.position.x, 0f);
				Assert.True(path.SampleDeep(ref point, true));
				// A hill's height is kept to steps of 0.002.
				Assert.InRange(hill.transform.position.y, point.y - 0.002f, point.y + 0.002f);
			}
		}

		// Hills one unit wide laid along the ground's path.
		private static SimpleEnvironmentSurfaceGenerator Hills(WorldBuilder builder)
		{
			GameObject gameObject = new GameObject("Hills");
			gameObject.transform.SetParent(builder.transform, false);
			SimpleEnvironmentSurfaceGenerator hills = gameObject.AddComponent<SimpleEnvironmentSurfaceGenerator>();
			FrontHillSurfaceSlice hill = Prefab<FrontHillSurfaceSlice>("Hill", "_sprite", "_sprites");
			((SpriteRenderer)Fields.Get(hill, "_sprite")).size = Vector2.one;
			BaseEnvironmentSurfaceSliceConfig config = new BaseEnvironmentSurfaceSliceConfig();
			Fields.Set(config, "_prefab", hill);
			Fields.Set(config, "_poolSize", 64);
			BaseEnvironmentSurfaceSliceConfigList configs = new BaseEnvironmentSurfaceSliceConfigList();
			Fields.Set(configs, "_list", new[] { config });
			Fields.Set(hills, "_configsList", configs);
			Fields.Set(hills, "_pathGenerator", builder.surfacePathGenerator);
			return hills;
		}

		// A race that fails goes back to the biome's landing through the race's scene switcher with no fault; the
		// power-up drawn and used in the race stays off the slot's items, the one left stays on.
		[Fact]
		public void AFailedRaceSwitchesBackToItsLandingAndTheSlotKeepsWhatWasLeft()
		{
			BossScenes.BootIntoSlot();
			// Two of the start's boosters (id 100) bought.
			ItemManager.I.AlterShopItemState(100);
			ItemManager.I.AlterShopItemState(100);
			string faults = Load(SceneName.KCR);
			Assert.True(faults.Length == 0, faults);
			Assert.Equal(2, BaseRaceManager.I.modificatorStash.totalAmount);

			BaseRaceManager.I.modificatorStash.UseModificator(ModificatorName.Booster);
			BaseRaceManager.I.failController.Prepare(FailType.Crash);
			BaseRaceManager.I.failController.Run();

			faults = Faults(() => Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCL, kDeltaTime, 600)));
			Assert.True(faults.Length == 0, faults);
			Assert.Equal(SceneName.KCR, SceneLoadManager.I.previousSceneName);
			Assert.Equal(1, ItemManager.I.GetModItem(ModificatorName.Booster).amount);
		}
	}
}
