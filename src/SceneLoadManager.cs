/*
 * Tracks the current and previous scene and loads scenes either directly or by activating one
 * preloaded in the background. A load locks input players, raises onSceneIsGoingToBeLoaded and
 * marks the manager as not fully loaded. Unity's sceneLoaded callback then refreshes the cached
 * scene, marks it loaded and raises onSceneLoaded, and input unlocks one frame after LoadScene.
 * Only one preload can exist, and while it does, LoadScene accepts only that scene.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Scene = UnityEngine.SceneManagement.Scene;
using LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode;

public sealed class SceneLoadManager : UnityAutoSingleton<SceneLoadManager, UnityAutoSingleton.ImmortalAspect>
{
	public static event Action<SceneName> onSceneIsGoingToBeLoaded;
	public static event Action<SceneName> onSceneLoaded;

	private bool _isFullyLoaded;
	private PostloadAwait _postloadAwait;

	private Scene _cachedScene;
	private SceneJob _job;
	private SceneName _currentSceneName;
	private SceneName _previousSceneName;

	public SceneName currentSceneName
	{
		get
		{
			// The cache refreshes whenever the active scene differs, so the name is correct even
			// before sceneLoaded fires.
			Scene currentScene = SceneManager.GetActiveScene();
			if (_cachedScene != currentScene)
			{
				UpdateScene(currentScene);
			}
			return _currentSceneName;
		}
	}
	public SceneName previousSceneName
	{
		get { return _previousSceneName; }
	}
	public SceneType currentSceneType
	{
		get { return SceneHelper.GetSceneType(_currentSceneName); }
	}
	public SceneType previousSceneType
	{
		get { return SceneHelper.GetSceneType(_previousSceneName); }
	}
	public PostloadAwait postloadAwait
	{
		get { return _postloadAwait; }
	}
	public YieldInstruction preloadAwait
	{
		// Returns null when nothing is preloaded. Because activation is held back, yielding on the
		// operation does not finish until LoadScene lets the scene activate.
		get { return _job == null ? null : _job.await; }
	}
	public bool isFullyLoaded
	{
		get { return _isFullyLoaded; }
	}

	private SceneLoadManager()
	{
		_postloadAwait = new PostloadAwait(this);
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
	}

	protected override void InitInternal()
	{
		_isFullyLoaded = true;
		UpdateScene(SceneManager.GetActiveScene());
		// Until the first load, the previous scene defaults to the biome's race scene.
		_previousSceneName = BiomeManager.I.raceSceneName;
		Subscribe();
	}

	private void UpdateScene(Scene scene)
	{
		_cachedScene = scene;
		_currentSceneName = SceneHelper.GetUnitySceneName(scene);
	}

	public void LoadScene(SceneName sceneName)
	{
		// If a different scene is already preloaded, this load returns without loading anything.
		if (_job != null && _job.sceneName != sceneName)
		{
			string message = $"You're trying to load '{sceneName.ToName()}' scene while '{_job.sceneName.ToName()}' scene is preloaded!";
			return;
		}
		OnBeforeLoadScene(sceneName);
		// Loading the preloaded scene only releases its activation; the job is then cleared so a
		// new preload can start.
		if (_job != null)
		{
			_job.Load();
			_job = null;
		}
		else
		{
			SceneManager.LoadScene(sceneName.ToName());
			this.InvokeNextFrame(Shader.WarmupAllShaders);
		}
		OnAfterLoadScene();
	}

	[System.Diagnostics.Conditional("SC_DEMO")]
	private void ReplaceSceneInDemo(ref SceneName sceneName)
	{
		if (!SceneHelper.IsSceneAvailableInDemo(sceneName))
		{
			sceneName = SceneName.DemoVideo;
		}
	}

	private void OnBeforeLoadScene(SceneName sceneName)
	{
		_isFullyLoaded = false;
		// This is read before the load changes the active scene, so it captures the scene being
		// left.
		_previousSceneName = currentSceneName;
		onSceneIsGoingToBeLoaded.InvokeSafe(sceneName);
		InputManager.I.LockInputPlayers(true);
	}

	private void OnAfterLoadScene()
	{
		StartCoroutine(DelayedInputUnlock());
	}

	private static IEnumerator DelayedInputUnlock()
	{
		yield return null;
		InputManager.I.LockInputPlayers(false);
	}

	public bool PreloadSceneAsync(SceneName sceneName)
	{
		if (_job != null)
		{
			// Only one preload can exist at a time, even for the same scene.
			return false;
		}
		_job = new SceneJob(sceneName);
		return true;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		_isFullyLoaded = true;
		UpdateScene(scene);
		onSceneLoaded.InvokeSafe(_currentSceneName);
	}

	private void Subscribe()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void Unsubscribe()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	public class PostloadAwait : UnityEngine.CustomYieldInstruction
	{
		private SceneLoadManager _owner;

		public PostloadAwait(SceneLoadManager owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Unity polls this each frame, so a coroutine yielding on it waits until OnSceneLoaded
		/// sets _isFullyLoaded.
		/// </summary>
		public override bool keepWaiting
		{
			get { return _owner._isFullyLoaded == false; }
		}
	}

	private class SceneJob
	{
		public readonly SceneName sceneName;

		private readonly AsyncOperation _async;

		public YieldInstruction await
		{
			get { return _async; }
		}

		public SceneJob(SceneName name)
		{
			sceneName = name;
			_async = SceneManager.LoadSceneAsync(name.ToName());
			_async.allowSceneActivation = false;
		}

		public void Load()
		{
			_async.allowSceneActivation = true;
		}
	}
}
