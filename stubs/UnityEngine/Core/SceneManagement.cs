// Stand-in for the engine's scene management: scenes are not files; a loaded scene gets its content from EngineLoop.SceneContent when the load completes (next frame).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene : IEquatable<Scene>
	{
		internal int handle;

		internal Scene(int handle)
		{
			this.handle = handle;
		}

		internal SceneManager.SceneRecord Record
		{
			get { return SceneManager.FindRecord(this.handle); }
		}

		public string name
		{
			get
			{
				SceneManager.SceneRecord record = this.Record;
				return record != null ? record.name : null;
			}
		}

		public int buildIndex
		{
			get
			{
				SceneManager.SceneRecord record = this.Record;
				return record != null ? record.buildIndex : -1;
			}
		}

		public bool isLoaded
		{
			get
			{
				SceneManager.SceneRecord record = this.Record;
				return record != null && record.isLoaded;
			}
		}

		public bool IsValid()
		{
			return this.Record != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			// An unloaded or invalid scene simply yields whatever EngineLoop lists for it, whereas
			// Unity throws an ArgumentException because the scene is not loaded.
			return EngineLoop.RootGameObjectsOf(this).ToArray();
		}

		public bool Equals(Scene other)
		{
			return this.handle == other.handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && this.Equals((Scene)other);
		}

		public override int GetHashCode()
		{
			return this.handle;
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.handle == rhs.handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.handle != rhs.handle;
		}
	}

	public static class SceneManager
	{
		internal sealed class SceneRecord
		{
			public int handle;
			public string name;
			public int buildIndex;
			public bool isLoaded;
		}

		private sealed class PendingLoad
		{
			public string name;
			public int buildIndex;
			public LoadSceneMode mode;
			public AsyncOperation operation;
		}

		private static readonly List<SceneRecord> records = new List<SceneRecord>();
		private static readonly List<PendingLoad> pending = new List<PendingLoad>();
		private static int nextHandle = 1;
		private static SceneRecord active;
		private static SceneRecord dontDestroyOnLoad;
		private static SceneRecord loading;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		static SceneManager()
		{
			SceneManager.ResetState();
		}

		internal static void ResetState()
		{
			SceneManager.records.Clear();
			SceneManager.pending.Clear();
			SceneManager.loading = null;
			SceneManager.dontDestroyOnLoad = SceneManager.NewRecord("DontDestroyOnLoad", -1);
			SceneManager.active = SceneManager.NewRecord("Untitled", -1);
		}

		private static SceneRecord NewRecord(string name, int buildIndex)
		{
			SceneRecord record = new SceneRecord();
			record.handle = SceneManager.nextHandle++;
			record.name = name;
			record.buildIndex = buildIndex;
			record.isLoaded = true;
			SceneManager.records.Add(record);
			return record;
		}

		internal static SceneRecord FindRecord(int handle)
		{
			foreach (SceneRecord record in SceneManager.records)
			{
				if (record.handle == handle)
				{
					return record;
				}
			}
			return null;
		}

		// The scene new GameObjects go to: the one being filled by a load, else the active one.
		internal static Scene SceneForNewObjects
		{
			get { return new Scene((SceneManager.loading ?? SceneManager.active).handle); }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(SceneManager.active.handle);
		}

		internal static void MoveToDontDestroyOnLoad(GameObject root)
		{
			root.sceneValue = new Scene(SceneManager.dontDestroyOnLoad.handle);
		}

		internal static bool IsDontDestroyOnLoad(Scene scene)
		{
			return scene.handle == SceneManager.dontDestroyOnLoad.handle;
		}

		internal static IEnumerable<Scene> LoadedScenes()
		{
			foreach (SceneRecord record in SceneManager.records.ToArray())
			{
				if (record.isLoaded)
				{
					yield return new Scene(record.handle);
				}
			}
		}

		public static void LoadScene(string sceneName)
		{
			SceneManager.Queue(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			SceneManager.Queue(sceneName, mode);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			SceneManager.Queue(SceneManager.NameOfBuildIndex(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			SceneManager.Queue(SceneManager.NameOfBuildIndex(sceneBuildIndex), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return SceneManager.Queue(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return SceneManager.Queue(sceneName, mode);
		}

		private static string NameOfBuildIndex(int buildIndex)
		{
			IList<string> names = EngineLoop.BuildSceneNames;
			return names != null && buildIndex >= 0 && buildIndex < names.Count ? names[buildIndex] : null;
		}

		private static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
		{
			IList<string> names = EngineLoop.BuildSceneNames;
			// Only an exact entry of EngineLoop.BuildSceneNames is found, whereas Unity also
			// accepts the scene's path in the build settings.
			int buildIndex = sceneName != null && names != null ? names.IndexOf(sceneName) : -1;
			if (buildIndex < 0)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (EngineLoop.BuildSceneNames).");
				return null;
			}
			PendingLoad load = new PendingLoad();
			load.name = sceneName;
			load.buildIndex = buildIndex;
			load.mode = mode;
			load.operation = new AsyncOperation();
			SceneManager.pending.Add(load);
			return load.operation;
		}

		// Called by EngineLoop at the start of each frame: completes the queued loads in order.
		internal static void ProcessPendingLoads()
		{
			while (SceneManager.pending.Count > 0)
			{
				PendingLoad load = SceneManager.pending[0];
				if (!load.operation.allowSceneActivation)
				{
					load.operation.progressValue = 0.9f;
					return;
				}
				SceneManager.pending.RemoveAt(0);
				SceneManager.CompleteLoad(load);
			}
		}

		private static void CompleteLoad(PendingLoad load)
		{
			// A Single load unloads every other loaded scene and switches the active scene without
			// raising anything but sceneLoaded, whereas Unity also raises sceneUnloaded and
			// activeSceneChanged.
			if (load.mode == LoadSceneMode.Single)
			{
				foreach (SceneRecord record in SceneManager.records.ToArray())
				{
					if (record != SceneManager.dontDestroyOnLoad && record.isLoaded)
					{
						foreach (GameObject root in EngineLoop.RootGameObjectsOf(new Scene(record.handle)))
						{
							EngineLoop.DestroyNow(root);
						}
						record.isLoaded = false;
						SceneManager.records.Remove(record);
					}
				}
			}
			SceneRecord created = SceneManager.NewRecord(load.name, load.buildIndex);
			if (load.mode == LoadSceneMode.Single)
			{
				SceneManager.active = created;
				Time.levelLoadTime = Time.timeValue;
			}
			Scene scene = new Scene(created.handle);
			SceneRecord previousLoading = SceneManager.loading;
			SceneManager.loading = created;
			try
			{
				if (EngineLoop.SceneContent != null)
				{
					EngineLoop.SceneContent(scene);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				SceneManager.loading = previousLoading;
			}
			UnityAction<Scene, LoadSceneMode> handlers = SceneManager.sceneLoaded;
			if (handlers != null)
			{
				foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
				{
					try
					{
						handler(scene, load.mode);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			load.operation.Complete();
		}
	}
}
