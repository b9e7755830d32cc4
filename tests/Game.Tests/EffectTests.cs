using System;
using System.Linq;
using System.Reflection;
using EffectManagerDependent;
using EffectManagerInternal;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.Rendering.PostProcessing;

	[Collection("Engine")]
	public class EffectLevelTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The options' effects level, from none chosen (the all-on fallback) to Off, Low and back to Off, switches the menu
		// camera's post-processing layer as the level's group engages the stack; the race then played (from KCL) has its
		// camera's off too.
		[Fact]
		public void EachEffectsLevelSwitchesTheCamerasPostProcessingLayers()
		{
			System.IO.TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			try
			{
				MasterMenuInternal.MasterMenuController controller = EffectLevelTests.BootInLanding(typed, slot => slot.persistentBiomeData.kc.landing.sceneState = DALRITRO.Landings.KCL_SceneState.Usual, BiomeName.KeleCity);
				PostProcessLayer menu = MasterMenu.I.GetComponentInChildren<PostProcessLayer>(true);
				Assert.True(menu.enabled);
				JourneyTests.Press(typed, "Key_O");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable.name == MasterMenuInternal.MasterMenuTable.Name.OptionsGameplay, kDeltaTime, 120));
				JourneyTests.Press(typed, "Button_RB");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable.name == MasterMenuInternal.MasterMenuTable.Name.OptionsSettings, kDeltaTime, 120));
				EngineLoop.RunUntil(() => false, kDeltaTime, 40);
				foreach ((string line, EffectsLevel level, bool engaged) in new[] { ("Right", EffectsLevel.Off, false), ("Right", EffectsLevel.Low, true), ("Left", EffectsLevel.Off, false) })
				{
					JourneyTests.Press(typed, line);
					Assert.Equal(level, OptionsManager.I.settings.effectsLevel);
					Assert.Equal(engaged, menu.enabled);
				}

				JourneyTests.Press(typed, "Back");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable == controller.journeySelectioTable, kDeltaTime, 120));
				EffectLevelTests.PlayToRace(typed, controller, SceneName.KCL, SceneName.KCR);
				Assert.False(Object.FindObjectOfType<KCR_Manager>().GetComponentInChildren<PostProcessLayer>(true).enabled);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}

		/// <summary>A journey in slot 0 in the biome past its tutorial, prepared, and the start booted to the open menu.</summary>
		internal static MasterMenuInternal.MasterMenuController BootInLanding(TypedLines typed, Action<SaveSlot> prepare, BiomeName biome)
		{
			SaveManager.I.CreateSlot(0, SlotCardColor.Brown);
			SaveManager.I.SelectSlot(0);
			SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
			SaveManager.I.activeSlot.biomeName.value = biome;
			prepare(SaveManager.I.activeSlot);
			Console.SetIn(typed);
			return JourneyTests.BootToOpenMenu(typed);
		}

		/// <summary>The journey played (its landing loads), then the repair box below the shop pressed until the race runs.</summary>
		internal static void PlayToRace(TypedLines typed, MasterMenuInternal.MasterMenuController controller, SceneName landing, SceneName race)
		{
			JourneyTests.PickAndPlay(typed, controller);
			Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == landing && MasterMenu.I.state == MasterMenuState.Closed, kDeltaTime, 600));
			typed.Type("Down");
			for (int i = 0; i < 10 && SceneLoadManager.I.currentSceneName != race; i++)
			{
				typed.Type("Use");
				EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == race, kDeltaTime, 120);
			}
			Assert.True(EngineLoop.RunUntil(() => BaseRaceManager.I?.vehicle != null, kDeltaTime, 600));
		}
	}

	/// <summary>The EffectManager prefab as the Resources folder holds it (a Low level group and an all-on fallback), and a scene camera with the post-processing layer and lens flares.</summary>
	[Collection("Engine")]
	public class EffectTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;
		private const int kEffectsLayer = 8;

		// The Resources the options read (the input manager, as the start supplies it), then the effect levels.
		public EffectTests()
		{
			GameObject input = EngineLoop.CreatePrefab("InputManager");
			input.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", input);
			EffectConfigGroup low = EffectConfigGroup.Default;
			low.bloom.enabled = false;
			low.vignette.enabled = false;
			low.chromaticAberration.fast = true;
			low.lensFlares = false;
			low.isPostProcessingStackEngaged = false;
			EffectConfigGroupLevelContainer.Pair lowPair = new EffectConfigGroupLevelContainer.Pair();
			Set(lowPair, "_effectsLevel", (EffectsLevelStableEnum)EffectsLevel.Low);
			Set(lowPair, "_container", Group(low));
			EffectConfigGroupLevelContainer levels = ScriptableObject.CreateInstance<EffectConfigGroupLevelContainer>();
			Set(levels, "_fallback", Group(EffectConfigGroup.Default));
			Set(Get(levels, "_containers"), "_list", new[] { lowPair });
			Enable(levels);

			GameObject prefab = EngineLoop.CreatePrefab("EffectManager");
			EffectManager manager = prefab.AddComponent<EffectManager>();
			Set(manager, "_layers", (LayerMask)(1 << kEffectsLayer));
			Set(manager, "_container", levels);
			Resources.Register("Prefabs/Managers/EffectManager", prefab);
		}

		[Fact]
		public void TheOptionsEffectsLevelReachesTheCamerasAndThePostProcessingStack()
		{
			// The scene's camera wakes the manager; the options start with no level chosen, which the container leaves to its all-on fallback.
			GameObject cameraObject = new GameObject("Camera");
			cameraObject.SetActive(false);
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.allowHDR = false;
			PostProcessLayer layer = cameraObject.AddComponent<PostProcessLayer>();
			OcclusionCamera occlusion = cameraObject.AddComponent<OcclusionCamera>();
			occlusion.enabled = false;
			cameraObject.AddComponent<LensFlaresCameraController>();
			cameraObject.SetActive(true);
			EngineLoop.Step(kDeltaTime);

			Assert.Equal(EffectsLevel.Undefined, OptionsManager.I.settings.effectsLevel);
			PostProcessVolume volume = EffectManager.I.GetComponentInChildren<PostProcessVolume>();
			Assert.Equal(kEffectsLayer, volume.gameObject.layer);
			Assert.True(camera.allowHDR);
			Assert.True(layer.enabled);
			Assert.True(occlusion.enabled);
			Assert.True(Effect<Bloom>(volume).enabled.value);
			Assert.True(Effect<Vignette>(volume).enabled.value);
			Assert.False(Effect<PostProcessing.ChromaticShift>(volume).fastMode.value);

			// The options menu applies the Low level: HDR, the stack, lens flares, bloom and vignette go off; the chromatic shift goes fast with the aberration.
			SettingsData settings = OptionsManager.I.settings;
			settings.effectsLevel = EffectsLevel.Low;
			OptionsManager.I.Apply(settings);
			Assert.False(camera.allowHDR);
			Assert.False(layer.enabled);
			Assert.False(occlusion.enabled);
			Assert.False(Effect<Bloom>(volume).enabled.value);
			Assert.False(Effect<Vignette>(volume).enabled.value);
			Assert.True(Effect<PostProcessing.ChromaticShift>(volume).fastMode.value);

			// Custom takes the player's own set.
			settings.effectsLevel = EffectsLevel.Custom;
			settings.customEffects = EffectConfigGroup.Default;
			settings.customEffects.vignette.enabled = false;
			OptionsManager.I.Apply(settings);
			Assert.True(camera.allowHDR);
			Assert.True(layer.enabled);
			Assert.True(Effect<Bloom>(volume).enabled.value);
			Assert.False(Effect<Vignette>(volume).enabled.value);
		}

		private static T Effect<T>(PostProcessVolume volume) where T : PostProcessEffectSettings
		{
			return volume.profile.settings.OfType<T>().Single();
		}

		/// <summary>A config container asset holding the group, enabled as the engine enables a loaded asset.</summary>
		private static EffectConfigGroupContainer Group(EffectConfigGroup group)
		{
			EffectConfigGroupContainer container = ScriptableObject.CreateInstance<EffectConfigGroupContainer>();
			Set(container, "_group", group);
			Enable(container);
			return container;
		}

		private static void Enable(ScriptableObject asset)
		{
			for (Type type = asset.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo onEnable = type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (onEnable != null)
				{
					onEnable.Invoke(asset, null);
					return;
				}
			}
		}

	}
}
