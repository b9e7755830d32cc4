using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and decides when the game helps a struggling player: after the same race
/// has been started again _requiredRetryCount times in a row (each fail restarts it), the races
/// and bosses switch to their assisted settings until another scene is loaded.
/// </summary>
public sealed class AssistanceManager : UnityAutoSingleton<AssistanceManager, UnityAutoSingleton.ImmortalAspect, AssistanceManager.ResourceAspect>
{
	public class ResourceAspect : UnityAutoSingleton.IResourceAspect
	{
		public string path
		{
			get { return "Prefabs/Managers/AssistanceManager"; }
		}
	}

	[SerializeField]
	private int _requiredRetryCount = 3;

	private SceneName _lastSceneName = SceneName.Master;
	private int _retryCount;

	public bool isAssistanceRequired
	{
		get { return _retryCount >= _requiredRetryCount; }
	}

	protected override void InitInternal()
	{
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
	}

	/// <summary>
	/// Only a race loaded right after itself counts as a retry; any other load starts over.
	/// </summary>
	private void OnSceneLoaded(SceneName sceneName)
	{
		if (SceneHelper.IsRaceScene(sceneName) && sceneName == _lastSceneName)
		{
			_retryCount++;
		}
		else
		{
			_retryCount = 0;
		}

		_lastSceneName = sceneName;
	}

	private void Subscribe()
	{
		SceneLoadManager.onSceneLoaded += OnSceneLoaded;
	}

	private void Unsubscribe()
	{
		SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
	}
}
