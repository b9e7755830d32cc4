using System.Globalization;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class LocalizationTests : SaveFolderTest, System.IDisposable
	{
		private const string kMenuSheet =
			"Key,Description,Reserved,English,French\n" +
			"title,Title screen,,Journey,Voyage\n" +
			"greeting,\"Hello, with a comma\",,\"Hello, friend\",\"Bonjour, ami\"\n";

		private const string kItemsSheet =
			"key,description,reserved,english\n" +
			"sword,,,Sword\n" +
			"title,overrides the menu sheet,,Journey!\n";

		/// <summary>The index the server reads (Localization/_Spreadsheets) and the sheets it lists, under Localization/.</summary>
		/// <summary>A null text lists the sheet but leaves it absent.</summary>
		private void RegisterSheets(params string[] nameAndText)
		{
			var names = new System.Collections.Generic.List<string>();
			for (int i = 0; i < nameAndText.Length; i += 2)
			{
				names.Add("\"" + nameAndText[i] + "\"");
				this.Register("Localization/" + nameAndText[i], nameAndText[i + 1] == null ? null : new TextAsset(nameAndText[i + 1]));
			}
			this.Register(Localization.Options.kFilePath, new TextAsset("{\"spreadsheets\":[" + string.Join(",", names) + "]}"));
		}

		private void Register(string path, TextAsset asset)
		{
			Resources.Register(path, asset);
		}

		// The manager takes the options' language; OptionsManager listens to HardwareManager, which needs the InputManager prefab.
		public LocalizationTests()
		{
			GameObject prefab = EngineLoop.CreatePrefab("InputManager");
			prefab.AddComponent<InputManager>();
			Resources.Register("Prefabs/Managers/InputManager", prefab);
		}

		void System.IDisposable.Dispose()
		{
			this.Dispose();
			Resources.ClearRegistry();
		}

		private static T WithUiCulture<T>(string culture, System.Func<T> action)
		{
			CultureInfo previous = CultureInfo.CurrentUICulture;
			CultureInfo.CurrentUICulture = new CultureInfo(culture);
			try
			{
				return action();
			}
			finally
			{
				CultureInfo.CurrentUICulture = previous;
			}
		}

		[Fact]
		public void ManagerLoadsTheListedSheetsAndServesTheSystemLanguage()
		{
			RegisterSheets("Menu", kMenuSheet, "Items", kItemsSheet);

			// LocalizationManager.I inits its server on first use; the current language comes from the system.
			LocalizationManager manager = WithUiCulture("fr-FR", () => LocalizationManager.I);

			Assert.Equal("Voyage", manager.GetString("title"));
			Assert.Equal("Bonjour, ami", manager.GetString("greeting"));
			// A later sheet overwrites an earlier one's key; a key of one language only is served in that language.
			Assert.Equal("Journey!", manager.GetString("title", SystemLanguage.English));
			Assert.Equal("Sword", manager.GetString("sword", SystemLanguage.English));
			Assert.Equal("UNDEF French : sword", manager.GetString("sword"));
		}

		[Fact]
		public void UnloadedLanguagesFallBackToEnglishAndMissingKeysGiveTheMarker()
		{
			RegisterSheets("Menu", kMenuSheet);
			var server = new Localization.Server();
			WithUiCulture("ja-JP", () => { server.Init(); return 0; });

			// Japanese has no column: English is current. English first in the languages offered.
			Assert.Equal(SystemLanguage.English, server.currentLanguage);
			Assert.Equal(new[] { SystemLanguage.English, SystemLanguage.French }, server.availableLanguages);
			Assert.Equal("Journey", server.GetString("title"));
			Assert.Equal("UNDEF English : nope", server.GetString("nope"));
			Assert.Equal("fallback", server.GetString("nope", "fallback"));

			int changes = 0;
			server.languageChanged += () => changes++;
			server.SetCurrentLanguage("FRENCH");
			Assert.Equal("Voyage", server.GetString("title"));
			// A language without a dictionary is looked up in the current one.
			Assert.Equal("Voyage", server.GetString("title", SystemLanguage.German));
			server.SetCurrentLanguage("klingon");
			Assert.Equal(SystemLanguage.English, server.currentLanguage);
			Assert.Equal(2, changes);
			server.SetCurrentLanguage(SystemLanguage.German);
			Assert.Equal(SystemLanguage.English, server.currentLanguage);
		}

		// The build's sheet from the start, nothing registered: NFL's callboard, opened by typed lines (Left from the shop,
		// Use), shows its tasks' texts, each its quest's task key in English.
		[Fact]
		public void TheCallboardOpenedByTypedLinesShowsItsTasksFromTheBuildsSheet()
		{
			TypedLines typed = new TypedLines();
			try
			{
				BossScenes.BootIntoSlot(slot => slot.persistentBiomeData.nf.landing.sceneState = DALRITRO.Landings.NFL_SceneState.Usual, typed);
				SceneLoadManager.I.LoadScene(SceneName.NFL);
				Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "NFL", 1f / 60f, 600));
				object manager = Object.FindObjectOfType<DALRITRO.Landings.NFL_Manager>();
				EngineLoop.RunUntil(() => false, 1f / 60f, 3);
				foreach (string line in new[] { "Left", "Use" })
				{
					typed.Type(line);
					EngineLoop.RunUntil(() => false, 1f / 60f, 3);
				}

				Assert.True((bool)Fields.Get(Fields.Get(manager, "_callboard"), "_isOpened"));
				DALRITRO.Landings.LND_BaseTask[] tasks = (DALRITRO.Landings.LND_BaseTask[])Fields.Get(Fields.Get(manager, "_taskManager"), "_tasks");
				Assert.Equal(new[] { "Collect mushrooms", "Spray the rare trees", "Cut the dead trees", "Plant the saplings" },
					System.Array.ConvertAll(tasks, task => task.taskText.text));
			}
			finally
			{
				typed.lines.CompleteAdding();
			}
		}

		[Fact]
		public void TheLanguageSavedInTheOptionsIsTheOneServedNextSession()
		{
			RegisterSheets("Menu", kMenuSheet);
			SettingsData settings = WithUiCulture("en-US", () => OptionsManager.I.settings);
			settings.language = SystemLanguage.French;
			OptionsManager.I.Save(settings);

			EngineLoop.Reset();
			LocalizationManager manager = WithUiCulture("en-US", () => LocalizationManager.I);
			Assert.Equal("Voyage", manager.GetString("title"));
		}

		[Theory]
		[InlineData("Key,Reserved,Description,English\nbad,,,Bad\n")]
		[InlineData("Key,Description,Reserved,English,Elvish\nbad,,,Bad,Bad\n")]
		[InlineData("Key,Description,Reserved,English\nok,,,Ok\nbad,,,Bad,extra\n")]
		[InlineData("Key,Description,Reserved\nbad,,\n")]
		public void MalformedSheetIsSkippedWholeAndTheOthersStillLoad(string broken)
		{
			RegisterSheets("Broken", broken, "Missing", null, "Items", kItemsSheet);
			var server = new Localization.Server();
			WithUiCulture("en-US", () => { server.Init(); return 0; });

			Assert.Equal("Sword", server.GetString("sword"));
			string text = "untouched";
			Assert.False(server.GetString("bad", ref text));
			Assert.False(server.GetString("ok", ref text));
			Assert.Equal("untouched", text);
		}
	}
}
