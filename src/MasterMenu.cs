/*
 * Persistent menu singleton, created from the prefab path in ResourceAspect, that forwards state,
 * events and leave buttons to its controller and adds a lock. While locked, Show and Hide do
 * nothing unless forced, and every scene load clears the lock.
 */
using System;
using DALRITRO.Utilities;
using ResourceAspect = MasterMenu.ResourceAspect;
using MasterMenuController = MasterMenuInternal.MasterMenuController;

public class MasterMenu : UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, ResourceAspect>
{
	public event Action<MasterMenuState> onStateChanged
	{
		add { _controller.onStateChanged += value; }
		remove { _controller.onStateChanged -= value; }
	}

	public bool isLocked { get { return _isLocked; } }
	public MasterMenuState state { get { return _controller.state; } }

	public MasterMenuInternal.LeaveButton leaveRaceButton { get { return _controller.ingameTable.leaveRaceButton; } }
	public MasterMenuInternal.LeaveButton leaveChallengeButton { get { return _controller.ingameTable.leaveChallengeButton; } }

	private bool _isLocked;

	[UnityEngine.SerializeField]
	private MasterMenuController _controller;

	protected override void InitInternal()
	{
		_controller.Init(this);
		SceneLoadManager.onSceneLoaded += OnSceneLoaded;
		// The menu starts visible only in the Main scene; in any other scene it is hidden
		// immediately.
		if (SceneLoadManager.I.currentSceneName != SceneName.Main)
		{
			Hide();
		}
	}

	protected override void OnDestroyInternal()
	{
		SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
	}

	/// <summary>
	/// A lock holds for the flow of its own scene (a boss win's transition, a tutorial's pause), so every scene
	/// loaded starts with the menu unlocked.
	/// </summary>
	private void OnSceneLoaded(SceneName sceneName)
	{
		Unlock();
	}

	public void Lock()
	{
		_isLocked = true;
	}

	public void Unlock()
	{
		_isLocked = false;
	}

	public void Show(MasterMenuResetMode resetMode = MasterMenuResetMode.None, float duration = 0f, bool force = false)
	{
		if (_isLocked && force == false)
		{
			return;
		}
		
		// The table is reset before the controller shows the menu, so the reset is already in
		// place when the menu appears.
		if(resetMode != MasterMenuResetMode.None)
		{
			_controller.tableSlider.ResetTable(resetMode);
		}
		_controller.Show(duration);
	}
	
	public void Hide(float duration = 0f, bool force = false)
	{
		if(_isLocked && force == false)
		{
			return;
		}
		_controller.Hide(true, duration);
	}

	/// <summary>
	/// Ignores the lock: it unpauses time and blocks menu input before the slide-down starts.
	/// </summary>
	public void SlideDownAndHide()
	{
		TimeManager.I.Unpause();
		_controller.LockInteraction();
		_controller.SlideDownAndHide();
	}

	/// <summary>
	/// Tells the singleton base which prefab path to create the instance from.
	/// </summary>
	public class ResourceAspect : UnityAutoSingleton.IResourceAspect
	{
		public string path { get { return "Prefabs/MasterMenu/MasterMenu"; } }
	}
}
