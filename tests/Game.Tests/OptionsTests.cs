using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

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
			gameplay.slots[2].difficulty = GameDifficulty.Hard;
			manager.Save(gameplay);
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
			OptionsManager.I.Save(OptionsManager.I.settings);
			EngineLoop.Reset();
			string path = this.PathOf(kSettings);
			string newer = Regex.Replace(File.ReadAllText(path), "(\"version\"\\s*:\\s*)0", "${1}1");
			File.WriteAllText(path, newer);

			Assert.False(OptionsManager.I.isConsistent);
			EngineLoop.Reset();
			Assert.Equal(newer, File.ReadAllText(path));
		}

		[Fact]
		public void AnUnreadableSettingsFileFallsBackToTheDefaults()
		{
			File.WriteAllText(this.PathOf(kSettings), "{ not json");

			OptionsManager manager = OptionsManager.I;
			Assert.True(manager.isConsistent);
			Assert.Equal(SettingsData.Default.soundVolume, manager.settings.soundVolume);
			Assert.Equal(SettingsData.Default.vsync, manager.settings.vsync);
		}
	}
}
