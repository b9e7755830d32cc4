using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Base of every scene manager: a per-scene singleton that owns the scene's input zone manager
/// and the root canvas group of its UI.
/// Awake first gives every IPreAwake component of the scene (inactive ones too) its PreAwake, then
/// runs AwakeInternal; Start initialises the singleton (InitInternal, once), restores the gameplay
/// volume and then runs StartInternal.
/// </summary>
public abstract class BaseSceneManager<T> : UnitySemiSingleton<T>
	where T : BaseSceneManager<T>
{
	[Header("Base")]

#pragma warning disable CS0649

	[SerializeField]
	protected InputZoneManager _zoneManager;

	/// <summary>
	/// The canvas group at the root of the scene's UI.
	/// </summary>
	[SerializeField]
	protected CanvasGroup _rootCanvasGroup;

#pragma warning restore CS0649

	public InputZoneManager zoneManager
	{
		get { return _zoneManager; }
	}

	public CanvasGroup rootCanvasGroup
	{
		get { return _rootCanvasGroup; }
	}

	/// <summary>
	/// The camera the scene is seen through; the main camera unless a scene switches cameras.
	/// </summary>
	protected virtual Camera activeCamera
	{
		get { return Camera.main; }
	}

	protected override void Awake()
	{
		base.Awake();

		PreAwakeScene();
		AwakeInternal();
	}

	private static void PreAwakeScene()
	{
		var items = new List<IPreAwake>();
		SceneUtility.FindSceneObjectsOfType(items);

		for (int i = 0, count = items.Count; i < count; ++i)
		{
			items[i].PreAwake();
		}
	}

	protected virtual void AwakeInternal() {}

	protected void Start()
	{
		// The first access through I may already have initialised the manager; Init runs once.
		Init();

		RestoreGameplayVolume();

		StartInternal();
	}

	protected virtual void StartInternal() {}

	/// <summary>
	/// A scene is left with the gameplay volume faded out; it is set back to full here.
	/// </summary>
	protected virtual void RestoreGameplayVolume()
	{
		GameplayMixerManager.I.server.Refresh();
	}
}
