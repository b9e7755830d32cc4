using System.IO;
using System.Text;
using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Text save files under Application.persistentDataPath. A save is written to a temporary
	/// file first and then swapped in, keeping the previous file as a backup, so an interrupted
	/// write never leaves a broken save behind.
	/// </summary>
	public static class SaveHelper
	{
		private const string kBackupExtension = ".bak";
		private const string kTemporaryExtension = ".tmp";

		public enum Type
		{
			/// <summary>
			/// The file last written.
			/// </summary>
			Main,
			/// <summary>
			/// The file written before it.
			/// </summary>
			Backup,
			/// <summary>
			/// Main when it exists, else Backup when that exists, else Main.
			/// </summary>
			Auto
		}

		public static string GetSaveFilePath(string fileName, Type type)
		{
			string main = Path.Combine(Application.persistentDataPath, fileName);
			string backup = main + kBackupExtension;
			switch (type)
			{
				case Type.Backup:
					return backup;
				case Type.Auto:
					if (!File.Exists(main) && File.Exists(backup))
					{
						return backup;
					}
					return main;
				default:
					return main;
			}
		}

		/// <summary>
		/// The saved text; throws when there is no save of that name.
		/// </summary>
		public static string Load(string fileName)
		{
			return File.ReadAllText(GetSaveFilePath(fileName, Type.Auto), Encoding.UTF8);
		}

		public static void Save(string fileName, string text)
		{
			string main = GetSaveFilePath(fileName, Type.Main);
			string temporary = main + kTemporaryExtension;
			File.WriteAllText(temporary, text, Encoding.UTF8);
			if (File.Exists(main))
			{
				File.Replace(temporary, main, GetSaveFilePath(fileName, Type.Backup));
			}
			else
			{
				File.Move(temporary, main);
			}
		}
	}
}
