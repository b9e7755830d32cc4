/*
 * Owns the settings and gameplay options. Both JSON files are loaded at init and saved on pause
 * and on destroy. Loading falls back to the given defaults when reading or parsing throws. A file
 * from a newer version clears _isConsistent, which stops the pause and destroy saves. After
 * loading, an unknown language and an undefined or vertical resolution are replaced. Save and
 * Apply assign through the properties and raise the static change events, and Save also writes its
 * file at once. Screen changes from HardwareManager go straight into _settings without an event.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[AddComponentMenu("Scripts/Managers/Options Manager")]
public class OptionsManager : UnityAutoSingleton<OptionsManager, UnityAutoSingleton.ImmortalAspect>
{
	/// <summary>
	/// Starts true and turns false once any Deserialize reports a newer version. Nothing sets it
	/// back.
	/// </summary>
	bool _isConsistent = true;

	SettingsData _settings;
	GameplayData _gameplay;

	public static event System.Action<SettingsData> onSettingsChanged;
	public static event System.Action<GameplayData> onGameplayChanged;

	public bool isConsistent => _isConsistent;

	public SettingsData settings
	{
		get
		{
			return _settings;
		}
		private set
		{
			_settings = value;
			onSettingsChanged.InvokeSafe(_settings);
		}
	}

	public GameplayData gameplay
	{
		get
		{
			return _gameplay;
		}
		private set
		{
			_gameplay = value;
			onGameplayChanged.InvokeSafe(_gameplay);
		}
	}

	// Monobehaviour.

	void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			SaveToDisk();
		}
	}

	// Implementation.

	protected override void InitInternal()
	{
		// The loaded values are assigned to the fields directly, so no change events fire at init.
		LoadFromDisk();
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		Unsubscribe();
		SaveToDisk();
	}

	// Utils (API).

	public void Save(SettingsData data)
	{
		settings = data;
		// Writes whether or not _isConsistent is set.
		this.SaveToDisk((SettingsSaveData)_settings, "Settings.json");
	}

	public void Save(GameplayData data)
	{
		gameplay = data;
		this.SaveToDisk((GameplaySaveData)_gameplay, "Gameplay.json");
	}

	public void Apply(SettingsData data)
	{
		settings = data;
	}

	public void Apply(GameplayData data)
	{
		gameplay = data;
	}

	// Save/load from disk.

	void LoadFromDisk()
	{
		// The converted default is used only if loading throws.
		_settings = (SettingsData)this.LoadFromDisk<SettingsSaveData>((SettingsSaveData)SettingsData.Default, "Settings.json");
		_gameplay = (GameplayData)this.LoadFromDisk<GameplaySaveData>((GameplaySaveData)GameplayData.Default, "Gameplay.json");
		ReplaceDefaultSettingsData();
		CheckConsistency();
	}

	T LoadFromDisk<T>(T defaultData, string fileName)
		where T : BaseOptionsSaveData, new()
	{
		T retVal;
		try
		{
			retVal = new T();
			var json = SaveHelper.Load(fileName);
			// The &= keeps one failing file from being masked by a later success. retVal is still
			// returned even when Deserialize gives false.
			_isConsistent &= retVal.Deserialize(json);

		}
		catch
		{
			// Any exception returns defaultData and leaves _isConsistent unchanged.
			retVal = defaultData;
		}
		return retVal;
	}

	void SaveToDisk()
	{
		if (_isConsistent)
		{
			this.SaveToDisk((SettingsSaveData)_settings, "Settings.json");
			this.SaveToDisk((GameplaySaveData)_gameplay, "Gameplay.json");
		}
	}

	void SaveToDisk<T>(T data, string fileName)
	{
		try
		{
			var json = JsonUtility.ToJson(data, true);
			SaveHelper.Save(fileName, json);
		}
		catch
		{
		}
	}

	void CheckConsistency()
	{
		_ = _isConsistent;
	}

	void ReplaceDefaultSettingsData()
	{
		ReplaceDefaultLanguage();
		ReplaceDefaultResolution();
	}

	void ReplaceDefaultLanguage()
	{
		// Unknown is both the default and the result of an unreadable saved name. Either way, the
		// vendor's language takes over.
		if (_settings.language == SystemLanguage.Unknown)
		{
			var vendor = VendorManager.I.vendor;
			_settings.language = vendor.language;
		}
	}

	void ReplaceDefaultResolution()
	{
		// For example, an undefined or portrait resolution becomes ScreenUtility's maximum
		// resolution.
		if (_settings.resolution == ScreenResolution.Undefined ||
			_settings.resolution.IsVertical())
		{
			_settings.resolution = (ScreenResolution)ScreenUtility.GetMaxResolution();
		}
	}

	/// <summary>
	/// Calls to this method are compiled only when UNITY_EDITOR is defined. In the Master scene it
	/// leaves the level unchanged.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	void ReplaceDefaultEffectsLevel()
	{
		var sceneName = SceneHelper.GetUnitySceneName();
		if (sceneName == SceneName.Master)
		{
			return;
		}

		if (_settings.effectsLevel == EffectsLevel.Undefined)
		{
			_settings.effectsLevel = EffectsLevel.Full;
		}
	}

	// Events handling.

	void OnScreenChanged(ScreenResolution resolution, bool isFullscreen)
	{
		// No event is raised. The new values reach disk only at the next save.
		_settings.resolution = resolution;
		_settings.fullscreen = isFullscreen;
	}

	void Subscribe()
	{
		var hardwareManager = HardwareManager.I;
		hardwareManager.onScreenChanged += OnScreenChanged;
	}

	void Unsubscribe()
	{
		// Detaches only while HardwareManager still exists.
		if (!HardwareManager.isDestroyed)
		{
			var hardwareManager = HardwareManager.I;
			hardwareManager.onScreenChanged -= OnScreenChanged;
		}
	}
}
