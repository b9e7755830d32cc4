using System;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Owns the player's progress: the save slots of the current save format, which one is active,
/// and the local achievements. Progress is read from the persistent data path when the manager
/// starts and written back when a slot is created or cleared, when the application is paused or
/// quits and when the manager is destroyed.
/// </summary>
[AddComponentMenu("Scripts/Managers/Save Manager")]
public class SaveManager : UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>
{
	private const string kAchievementsFileName = "Achievements.json";

	/// <summary>
	/// Raised when another slot becomes active, or the same one is selected again with force.
	/// </summary>
	public static event Action onSaveSlotChanged;
	/// <summary>
	/// Raised with the slot ID after a slot has been reset to an empty slot.
	/// </summary>
	public static event Action<int> onSaveSlotCleared;
	/// <summary>
	/// Raised with the slot ID after an empty slot has been started as a new game.
	/// </summary>
	public static event Action<int> onSaveSlotCreated;

	private bool _isConsistent = true;

	private SaveVersioning.v0.SaveStorageContainer _container;
	private SaveSlot[] _slots;
	private AchievementStorage _achievements;

	/// <summary>
	/// False once the progress file on disk turned out to be from a newer version or unreadable.
	/// The game then runs on empty slots and never writes over that file.
	/// </summary>
	public bool isConsistent => _isConsistent;

	public SaveSlot activeSlot => _slots[storage.activeSlotID];

	public int activeSlotID => storage.activeSlotID;

	public AchievementStorage achievements => _achievements;

	private SaveVersioning.v0.SaveStorage storage => _container.storage;

	// Monobehaviour.

	void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			Save(true);
		}
	}

	void OnApplicationQuit()
	{
		Save(true);
	}

	// Implementation.

	protected override void InitInternal()
	{
		LoadFromDisk();
	}

	protected override void OnDestroyInternal()
	{
		// A manager that never initialized has nothing loaded and must not overwrite the file.
		if (_isInited)
		{
			Save(true);
		}
	}

	// Utils (API).

	/// <summary>
	/// No bounds check: an ID outside the slots throws IndexOutOfRangeException.
	/// </summary>
	public SaveSlot GetSlot(int slotID)
	{
		return _slots[slotID];
	}

	/// <summary>
	/// Makes the slot active. Selecting the active slot again does nothing unless isForced, which
	/// raises onSaveSlotChanged anyway so listeners reload what was written into the slot.
	/// </summary>
	public void SelectSlot(int slotID, bool isForced = false)
	{
		if (!isForced && slotID == storage.activeSlotID)
		{
			return;
		}

		storage.SetActiveSlot(slotID);
		onSaveSlotChanged.InvokeSafe();
	}

	/// <summary>
	/// Starts a new game in an empty slot with the chosen card color. A slot that already holds a
	/// game is left as it is and no event is raised.
	/// </summary>
	public void CreateSlot(int slotID, SlotCardColor cardColor)
	{
		if (storage.CreateSlot(slotID, cardColor))
		{
			onSaveSlotCreated.InvokeSafe(slotID);
			Save(true);
		}
	}

	/// <summary>
	/// Resets the slot to an empty slot; its ID and the active slot stay the same.
	/// </summary>
	public void ClearSlot(int slotID)
	{
		storage.ClearSlot(slotID);
		onSaveSlotCleared.InvokeSafe(slotID);
		Save(true);
	}

	/// <summary>
	/// Resets every slot and drops the local achievements.
	/// </summary>
	public void ClearAll()
	{
		_achievements = new AchievementStorage();

		for (int i = 0, n = _slots.Length; i < n; ++i)
		{
			storage.ClearSlot(i);
			onSaveSlotCleared.InvokeSafe(i);
		}

		Save(true);
	}

	/// <summary>
	/// Writes the progress and the achievements. With isConsistencyRequired nothing is written
	/// while the manager is inconsistent, so a newer or damaged file is kept; tools that must
	/// write anyway pass false.
	/// </summary>
	public void Save(bool isConsistencyRequired)
	{
		if (isConsistencyRequired && !_isConsistent)
		{
			return;
		}

		_container.Save();
		SaveAchievements();
	}

	/// <summary>
	/// The progress file as it is on disk, or null when there is none.
	/// </summary>
	public byte[] ReadDisk()
	{
		return _container.ReadDisk();
	}

	/// <summary>
	/// The progress as it would be written now, without the encrypted slots.
	/// </summary>
	public byte[] ReadMemory()
	{
		return _container.ReadMemory();
	}

	// Save/load from disk.

	/// <summary>
	/// An older file is migrated by the container. A newer file, or one that cannot be read,
	/// marks the manager inconsistent and leaves empty slots in memory.
	/// </summary>
	private void LoadFromDisk()
	{
		_container = new SaveVersioning.v0.SaveStorageContainer();

		bool isLoaded;
		try
		{
			isLoaded = _container.Load();
		}
		catch
		{
			isLoaded = false;
		}

		if (!isLoaded)
		{
			_isConsistent = false;
			_container = new SaveVersioning.v0.SaveStorageContainer();
		}

		CaptureSlots();
		LoadAchievements();
	}

	/// <summary>
	/// Loaded slots are built without their constructor, so every slot starts a new session here.
	/// </summary>
	private void CaptureSlots()
	{
		var slots = storage.slots;
		_slots = new SaveSlot[slots.Length];
		for (int i = 0, n = slots.Length; i < n; ++i)
		{
			_slots[i] = new SaveSlot(slots[i]);
			_slots[i].ClearSession();
		}
	}

	private void LoadAchievements()
	{
		_achievements = null;
		try
		{
			var json = SaveHelper.Load(kAchievementsFileName);
			_achievements = JsonUtility.FromJson<AchievementStorage>(json);
		}
		catch
		{
			// A missing or unreadable file starts with no achievements.
		}

		if (null == _achievements)
		{
			_achievements = new AchievementStorage();
		}
	}

	private void SaveAchievements()
	{
		var json = JsonUtility.ToJson(_achievements, true);
		SaveHelper.Save(kAchievementsFileName, json);
	}
}
