// Stand-in for the engine's Application: platform facts of the host machine; persistentDataPath is a folder on disk (GAME_DATA_PATH overrides it).
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying
		{
			// Always true here; Unity gives false in the editor outside Play mode.
			get { return true; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					// Unity builds this folder from the company and product names; here it is a
					// fixed folder under the local application data folder.
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					return RuntimePlatform.WindowsPlayer;
				}
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
				{
					return RuntimePlatform.OSXPlayer;
				}
				return RuntimePlatform.LinuxPlayer;
			}
		}

		// The language of the host's UI culture; Unknown when it names none of the engine's languages.
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (culture.Parent != null && culture.Parent != CultureInfo.InvariantCulture && culture.Parent != culture)
				{
					culture = culture.Parent;
				}
				switch (culture.Name)
				{
					case "zh-Hans":
						return SystemLanguage.ChineseSimplified;
					case "zh-Hant":
						return SystemLanguage.ChineseTraditional;
				}
				SystemLanguage language;
				string englishName = culture.EnglishName.Split(' ')[0];
				if (englishName.Length > 0 && Enum.TryParse(englishName, false, out language))
				{
					return language;
				}
				return SystemLanguage.Unknown;
			}
		}

		// Ends the host's frame loop (see EngineLoop.Quit).
		public static void Quit()
		{
			EngineLoop.Quit();
		}

		public static void OpenURL(string url)
		{
			// The URL is only printed; Unity opens it with the host's default handler.
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}
}
