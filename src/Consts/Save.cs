/*
 * File names for the settings, gameplay and progress JSON data, plus folder names for development,
 * demo and full data.
 */
namespace Consts {
	public static class Save {
		public const string SettingsFileName = "Settings.json";
		public const string GameplayFileName = "Gameplay.json";
		public const string ProgressFileName = "Progress.json";

		public const string DevFolderName  = "DEVELOPMENT";
		public const string DemoInterFolderName = "Demo";
		public const string FullInterFolderName = "Full";
		/// <summary>
		/// AutoInterFolderName holds the same "Full" value as FullInterFolderName, so both names
		/// resolve to one folder.
		/// </summary>
		public const string AutoInterFolderName = "Full";
	}
}
