// The build's scenes. Scenes are not written, so a scene's content is its manager: the class its name gives
// (Master -> MasterManager, KCR -> KCR_Manager, NFL -> NFL_Manager; a few by a table), made on a GameObject with its
// serialized fields set as a scene file would set them (Supplies). A scene with no manager class in the build stays empty.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
	public static class Scenes
	{
		// Scenes whose manager is not named after them: the biomes' shops share one manager, and two event scenes'
		// managers carry the race-event prefix.
		private static readonly Dictionary<string, string> kManagerNames = new Dictionary<string, string>
		{
			{ "NFS", "ShopManager" }, { "WFS", "ShopManager" }, { "GFS", "ShopManager" }, { "STS", "ShopManager" },
			{ "RMS", "ShopManager" }, { "KCS", "ShopManager" }, { "DDS", "ShopManager" }, { "SWS", "ShopManager" },
			{ "FBS", "ShopManager" }, { "GFE", "GFRE_Manager" }, { "STE", "STRE_Manager" },
		};

		/// <summary>The scene names of SceneName in declaration order, aliases skipped: the build settings.</summary>
		public static List<string> BuildSceneNames()
		{
			List<string> names = new List<string>();
			HashSet<object> values = new HashSet<object>();
			foreach (FieldInfo field in typeof(SceneName).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (values.Add(field.GetValue(null)))
				{
					names.Add(field.Name);
				}
			}
			return names;
		}

		/// <summary>The scene's manager class in the game's assembly, or null.</summary>
		public static Type FindManager(string sceneName)
		{
			Type[] types;
			try
			{
				types = Program.GameAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			string named;
			Scenes.kManagerNames.TryGetValue(sceneName, out named);
			foreach (Type type in types)
			{
				if ((type.Name == sceneName + "Manager" || type.Name == sceneName + "_Manager" || type.Name == named)
					&& !type.IsAbstract && !type.ContainsGenericParameters && typeof(MonoBehaviour).IsAssignableFrom(type))
				{
					return type;
				}
			}
			return null;
		}

		/// <summary>The content hook: builds the scene's manager, inactive until its fields are set, then wakes it.</summary>
		public static void Build(Scene scene)
		{
			Type managerType = Scenes.FindManager(scene.name);
			if (managerType == null)
			{
				Debug.Log("[start] Scene " + scene.name + ": no manager class in the build; the scene stays empty.");
				return;
			}
			Debug.Log("[start] Scene " + scene.name + ": " + managerType.Name + ".");
			GameObject root = new GameObject(managerType.Name);
			root.SetActive(false);
			Component manager = root.AddComponent(managerType);
			Supplies.SupplyScene(manager);
			root.SetActive(true);
		}
	}
}
