/*
 * Saves and loads objects in three formats: BinaryFormatter bytes kept in PlayerPrefs as a Base64
 * string or in a file, XML through XmlSerializer, and JSON through Unity's JsonUtility. The binary
 * and XML loaders return false and default(T) when the key or file is missing. Deserialization
 * errors and failed casts propagate as exceptions, and the JSON loaders make no existence check.
 * Each save method is read back only by its matching load method.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;
using Formatter = System.Runtime.Serialization.IFormatter;
using BinaryFormatter = System.Runtime.Serialization.Formatters.Binary.BinaryFormatter;

namespace DALRITRO.Utilities
{
	public static class SerializeUtility
	{
		#region Player Prefs
		
		public static bool LoadFromPlayerPrefs<T>(string prefKey, out T data)
		{
			if (!PlayerPrefs.HasKey(prefKey))
			{
				data = default(T);
				return false;
			}
			
			// PlayerPrefs holds strings, so the bytes are stored as Base64, and this decodes
			// exactly what SaveToPlayerPrefs wrote.
			using (var stream = new MemoryStream(Convert.FromBase64String(PlayerPrefs.GetString(prefKey))))
			{
				var formatter = new BinaryFormatter();

				// The cast throws when the stored object is not a T.
				data = (T)formatter.Deserialize(stream);
			}

			return true;
		}
		
		public static void SaveToPlayerPrefs<T>(string prefKey, T data)
		{
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				
				formatter.Serialize(stream, data);

				// инкод и сохраняем
				var encoded = Convert.ToBase64String(stream.ToArray());

				PlayerPrefs.SetString(prefKey, encoded);
			}
		}
		
		#endregion
		
		#region Binary File

		public static bool LoadFromBinaryFile<T>(string path, out T data)
		{
			if (!File.Exists(path))
			{
				data = default(T);
				return false;
			}
			
			using (var stream = File.OpenRead(path))
			{
				var formatter = new BinaryFormatter();
				
				data = (T)formatter.Deserialize(stream);
			}

			return true;
		}

		public static void SaveToBinaryFile<T>(string path, T data)
		{
			// FileMode.Create replaces any existing file, truncating it.
			using (var stream = File.Open(path, FileMode.Create))
			{
				var formatter = new BinaryFormatter();
				
				formatter.Serialize(stream, data);
			}
		}

		#endregion


		#region XML File

		public static bool LoadFromXml<T>(string path, out T data)
		{
			if (!File.Exists(path))
			{
				data = default(T);
				return false;
			}
			
			using (var stream = File.OpenRead(path))
			{
				// XmlSerializer requires T to be a public type with a parameterless constructor.
				var formatter = new XmlSerializer(typeof(T));
				
				data = (T)formatter.Deserialize(stream);
			}

			return true;
		}

		public static void SaveToXml<T>(string path, T data)
		{
			using (var stream = File.Open(path, FileMode.Create))
			{
				var formatter = new XmlSerializer(typeof(T));
				
				formatter.Serialize(stream, data);
			}
		}

		#endregion


		#region Json

		public static T LoadFromJson<T>(string path)
		{
			// File.ReadAllText throws when the path does not exist.
			return JsonUtility.FromJson<T>(File.ReadAllText(path));
		}

		public static void LoadFromJsonOverwrite<T>(string path, T objectToOverwrite)
		{
			// Fills fields of an existing object instead of creating a new one.
			JsonUtility.FromJsonOverwrite(File.ReadAllText(path), objectToOverwrite);
		}

		public static void SaveToJson<T>(string path, T data)
		{
			// Passing true writes indented, human-readable JSON.
			var serialized = JsonUtility.ToJson(data, true);
			File.WriteAllText(path, serialized);
		}

		#endregion
	}
}
