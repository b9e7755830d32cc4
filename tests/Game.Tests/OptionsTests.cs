/*
 * Checks how OptionsManager keeps settings across sessions. The menu test types lines to set
 * difficulty, effects level and language, loads the KCR race to see HDR and bloom switched off,
 * and reads the values back after a reset. The other tests save and reload settings and gameplay,
 * check that a settings file with a higher version leaves the manager inconsistent and is not
 * rewritten, and check that unreadable JSON falls back to the defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.Rendering.PostProcessing;

	[Collection("Engine")]
	public class OptionsMenuTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void TheOptionsChangeDifficultyEffectsLevelAndLanguageWhichTheRaceCamerasFollowAndTheNextRunReads()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			try
			{
				// The title, the options (the gameplay table first: the difficulty), the next table (the settings: the
				// effects level from none chosen to Off then Low, then the language's row from none chosen to English then German).
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				JourneyTests.Press(typed, "Key_O");
				// Waits up to 120 frames, two seconds at kDeltaTime, for the gameplay table to
				// become active.
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable.name == MasterMenuTable.Name.OptionsGameplay, kDeltaTime, 120));
				JourneyTests.Press(typed, "Right");
				JourneyTests.Press(typed, "Button_RB");
				Assert.True(EngineLoop.RunUntil(() => controller.tableSlider.activeTable.name == MasterMenuTable.Name.OptionsSettings, kDeltaTime, 120));
				// The condition is never true, so this simply runs 40 frames to let the settings
				// table settle before keys are typed.
				EngineLoop.RunUntil(() => false, kDeltaTime, 40);
				foreach (string line in new[] { "Right", "Right", "Down", "Right", "Right" })
				{
					JourneyTests.Press(typed, line);
				}
				// The single Right on the gameplay table has moved the current slot's difficulty
				// to Hard.
				Assert.Equal(GameDifficulty.Hard, OptionsManager.I.gameplay.slot.difficulty);
				Assert.Equal(EffectsLevel.Low, OptionsManager.I.settings.effectsLevel);
				Assert.Equal(SystemLanguage.German, OptionsManager.I.settings.language);

				// A race loaded (as a landing's starter loads it): its camera has no HDR and the effects' volume no bloom.
				SceneLoadManager.I.LoadScene(SceneName.KCR);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.KCR, kDeltaTime, 10));
				// Passing true to GetComponentInChildren also finds the camera when it sits on an
				// inactive child.
				Camera camera = Object.FindObjectOfType<KCR_Manager>().GetComponentInChildren<Camera>(true);
				Assert.False(camera.allowHDR);
				PostProcessVolume volume = EffectManager.I.GetComponentInChildren<PostProcessVolume>();
				// Single also fails unless the profile holds exactly one Bloom entry. ColorGrading
				// staying enabled shows that only bloom was switched off.
				Assert.False(volume.profile.settings.OfType<Bloom>().Single().enabled.value);
				Assert.True(volume.profile.settings.OfType<ColorGrading>().Single().enabled.value);
				typed.lines.CompleteAdding();

				// The next run reads them.
				EngineLoop.Reset();
				// After the reset these values come from the files the first run saved.
				Assert.Equal(EffectsLevel.Low, OptionsManager.I.settings.effectsLevel);
				Assert.Equal(SystemLanguage.German, OptionsManager.I.settings.language);
				Assert.Equal(GameDifficulty.Hard, OptionsManager.I.gameplay.slots[0].difficulty);
			}
			finally
			{
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}

	[Collection("Engine")]
	public class OptionsTests : SaveFolderTest
	{
		private const string kSettings = "Settings.json";

		public OptionsTests()
		{
			// OptionsManager listens to HardwareManager, which needs the InputManager prefab of the Resources folder.
			GameObject prefab = EngineLoop.CreatePrefab("InputManager");
			prefab.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", prefab);
		}

		[Fact]
		public void ChangedSettingsAndGameplayAreSavedAndReadBackInTheNextSession()
		{
			OptionsManager manager = OptionsManager.I;
			// There is no file yet, and the manager still counts as consistent.
			Assert.True(manager.isConsistent);
			// No file yet: the defaults.
			Assert.Equal(SettingsData.Default.musicVolume, manager.settings.musicVolume);

			SettingsData settings = manager.settings;
			settings.musicVolume = 0.25f;
			settings.vsync = false;
			settings.language = SystemLanguage.German;
			settings.effectsLevel = EffectsLevel.Low;
			manager.Save(settings);
			GameplayData gameplay = manager.gameplay;
			gameplay.buttonIcons = false;
			// Only slot 2 is changed; slot 1 is checked afterwards to stay Normal, which shows
			// that difficulty is saved per slot.
			gameplay.slots[2].difficulty = GameDifficulty.Hard;
			manager.Save(gameplay);
			// Reset starts a new session, so the next OptionsManager.I must take its values from
			// the saved files.
			EngineLoop.Reset();

			manager = OptionsManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(0.25f, manager.settings.musicVolume);
			Assert.False(manager.settings.vsync);
			Assert.Equal(SystemLanguage.German, manager.settings.language);
			Assert.Equal(EffectsLevel.Low, manager.settings.effectsLevel);
			Assert.False(manager.gameplay.buttonIcons);
			Assert.Equal(GameDifficulty.Normal, manager.gameplay.slots[1].difficulty);
			Assert.Equal(GameDifficulty.Hard, manager.gameplay.slots[2].difficulty);
		}

		[Fact]
		public void ANewerSettingsFileMakesTheManagerInconsistentAndIsNotOverwrittenOnExit()
		{
			// Saved first so the settings file exists on disk.
			OptionsManager.I.Save(OptionsManager.I.settings);
			EngineLoop.Reset();
			string path = this.PathOf(kSettings);
			// Rewrites "version": 0 to "version": 1, and ${1} keeps the key and its spacing as
			// they were.
			string newer = Regex.Replace(File.ReadAllText(path), "(\"version\"\\s*:\\s*)0", "${1}1");
			File.WriteAllText(path, newer);

			Assert.False(OptionsManager.I.isConsistent);
			// This second reset is the exit; the newer file must come through it unchanged, byte
			// for byte.
			EngineLoop.Reset();
			Assert.Equal(newer, File.ReadAllText(path));
		}

		[Fact]
		public void AnUnreadableSettingsFileFallsBackToTheDefaults()
		{
			// Text that cannot be parsed as JSON.
			File.WriteAllText(this.PathOf(kSettings), "{ not json");

			OptionsManager manager = OptionsManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(SettingsData.Default.soundVolume, manager.settings.soundVolume);
			Assert.Equal(SettingsData.Default.vsync, manager.settings.vsync);
		}
	}
}
