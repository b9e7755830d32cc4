/*
 * Finds GameObjects and components in loaded scenes by walking each root GameObject's hierarchy,
 * including the scene that holds objects kept with DontDestroyOnLoad. The public
 * FindSceneObjectsOfType overloads search only the active scene, while FindAllSceneObjectsOfType
 * also searches the DontDestroyOnLoad scene. All of them append to the caller's list without
 * clearing it and share one scratch list per call, which the private worker reuses for every root.
 */
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;

namespace DALRITRO.Utilities
{
	public static class SceneUtility
	{
		private static Scene _cachedDontDestroyOnLoadScene;

		public static Scene dontDestroyOnLoadScene
		{
			get
			{
				// No direct handle to this scene is available, so a temporary object is marked
				// DontDestroyOnLoad, its scene is cached and the object is destroyed at once; this
				// repeats whenever the cached handle is not valid.
				if (!_cachedDontDestroyOnLoadScene.IsValid())
				{
					var obj = new GameObject();
					Object.DontDestroyOnLoad(obj);
					_cachedDontDestroyOnLoadScene = obj.scene;
					Object.DestroyImmediate(obj);
				}

				return _cachedDontDestroyOnLoadScene;
			}
		}

		public static void FindSceneObjectsOfType<T>(this List<T> results, int internalCount = 64)
		{
			// internalCount only sets the starting capacity of the scratch list.
			var internalResults = new List<T>(internalCount);

			FindSceneObjectsOfType(SceneManager.GetActiveScene(), results, internalResults);
		}
		/// <summary>
		/// Which objects a scene search takes; without IncludeInactive, objects under an inactive
		/// game object are skipped.
		/// </summary>
		[System.Flags]
		public enum FindObjectsSceneFlags
		{
			IncludeInactive = 1
		}

		public static void FindSceneObjectsOfType<T>(this List<T> results, FindObjectsSceneFlags flags, int internalCount = 64)
		{
			var internalResults = new List<T>(internalCount);
			bool includeInactive = (flags & FindObjectsSceneFlags.IncludeInactive) != 0;

			FindSceneObjectsOfType(SceneManager.GetActiveScene(), results, internalResults, includeInactive);
		}
		public static void FindAllSceneObjectsOfType<T>(this List<T> results, int internalCount = 64)
		{
			var internalResults = new List<T>(internalCount);

			FindSceneObjectsOfType(SceneManager.GetActiveScene(), results, internalResults);
			FindSceneObjectsOfType(dontDestroyOnLoadScene, results, internalResults);
		}
		
		public static IEnumerable<GameObject> FindSceneGameObjects(Scene scene)
		{
			var roots = scene.GetRootGameObjects();
			
			for (int i = 0, imax = roots.Length; i < imax; ++i)
			{
				var go = roots[i];
				// Passing true includes inactive objects; the root itself is in the array, and
				// only objects without hide flags are yielded.
				var transforms = go.GetComponentsInChildren<Transform>(true);
				
				for (int j = 0, jmax = transforms.Length; j < jmax; ++j)
				{
					var histGo = transforms[j].gameObject;
					
					if (histGo.hideFlags == HideFlags.None)
						yield return histGo;
				}
			}
		}
		
		/// <summary>
		/// includeInactive defaults to true, so the overloads without flags include inactive
		/// objects.
		/// </summary>
		private static void FindSceneObjectsOfType<T>(Scene scene, List<T> results, List<T> internalResults, bool includeInactive = true)
		{
			var roots = scene.GetRootGameObjects();
			
			for (int i = 0, imax = roots.Length; i < imax; ++i)
			{
				roots[i].GetComponentsInChildren(includeInactive, internalResults);
				results.AddRange(internalResults);
			}
		}
	}
}
