// Stand-in for the engine's Resources: the host registers the assets by path (Resources.Register or Resources.Provider); text files of the build's
// Resources folder (beside the program) load as text assets; absent ones load as null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

		/// <summary>Host hook: called for a path that is not registered; returns the asset or null.</summary>
		public static Func<string, Type, Object> Provider { get; set; }

		/// <summary>Host hook: makes an asset loadable at the path (relative to a Resources folder, no extension).</summary>
		public static void Register(string path, Object asset)
		{
			Resources.registry[Resources.Normalize(path)] = asset;
		}

		/// <summary>Host hook: forgets every registered asset.</summary>
		public static void ClearRegistry()
		{
			Resources.registry.Clear();
		}

		private static string Normalize(string path)
		{
			return path.Replace('\\', '/').Trim('/');
		}

		public static T Load<T>(string path) where T : Object
		{
			return Resources.Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Resources.Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (Resources.registry.TryGetValue(Resources.Normalize(path), out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (Resources.Provider != null)
			{
				asset = Resources.Provider(Resources.Normalize(path), systemTypeInstance);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return Resources.LoadFile(Resources.Normalize(path), systemTypeInstance);
		}

		/// <summary>A file of the build's Resources folder (copied beside the program): a text asset, whatever its extension.</summary>
		private static Object LoadFile(string path, Type systemTypeInstance)
		{
			string folder = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path));
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !System.IO.Directory.Exists(folder))
			{
				return null;
			}
			string[] files = System.IO.Directory.GetFiles(folder, System.IO.Path.GetFileName(path) + ".*");
			return files.Length == 0 ? null : new TextAsset(System.IO.File.ReadAllText(files[0]));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.Complete();
			return operation;
		}
	}
}
