// Stand-in for the engine's PlayerPrefs: key/value pairs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				string path = PlayerPrefs.FilePath;
				if (PlayerPrefs.values == null || PlayerPrefs.loadedFrom != path)
				{
					PlayerPrefs.loadedFrom = path;
					PlayerPrefs.values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				}
				return PlayerPrefs.values;
			}
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.Values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return PlayerPrefs.Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.Values[key] = value;
			// Every set rewrites the file at once, whereas Unity keeps changes in memory until
			// Save is called or the application quits.
			PlayerPrefs.Save();
		}

		public static void Save()
		{
			File.WriteAllText(PlayerPrefs.FilePath, JsonSerializer.Serialize(PlayerPrefs.Values));
		}
	}
}
