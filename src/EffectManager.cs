/*
 * Turns the chosen effects level into render state. A config group is picked from the settings.
 * Assigning it sets HDR on cameras, shader keywords, a global rays value, the suppressing volumes
 * and the post-processing layers, then raises onSettingsChanged. InitInternal builds one
 * suppressing volume per layer in _layers before the first apply, so the setter has volumes to
 * update. The group is reapplied whenever OptionsManager reports new settings. On scene load only
 * the per-camera and per-layer parts are pushed again. Cameras with a CameraHDRBlocker on
 * themselves or a parent are left untouched.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;
using DALRITRO.Utilities;

using DistortionMode = EffectManagerInternal.DistortionMode;

[AddComponentMenu("Scripts/Managers/Effect Manager")]
public class EffectManager : UnityAutoSingleton<EffectManager, UnityAutoSingleton.ImmortalAspect, EffectManager.ResourceAspect>
{
	/// <summary>
	/// Only the starting capacity of the camera and post-process layer lists. More objects still
	/// fit, because the lists grow.
	/// </summary>
	const int kEstimateSceneCameraCount = 8;

	const float kRaysQualityDefaultValue = 1f;
	/// <summary>
	/// Name of the global shader float. Its value is clamped to 0..1 before it is set.
	/// </summary>
	const string kRaysQualityGlobalName = "_SC_RAYS_QUALITY";

	const string kDistortionHighKeyword = "SC_DISTORTION_HIGH";
	const string kLensFlaresKeyword = "SC_LENS_FLARES";

#pragma warning disable CS0649

	[SerializeField]
	LayerMask _layers;

	[SerializeField]
	EffectManagerInternal.EffectConfigGroupLevelContainer _container;

#pragma warning restore CS0649

	/// <summary>
	/// Holds one volume per layer bit in _layers. It is filled once, in CreateSuppressingVolumes.
	/// </summary>
	List<EffectManagerInternal.EffectSuppresingVolume> _volumes = new List<EffectManagerInternal.EffectSuppresingVolume>();

	EffectConfigGroup _currentConfigGroup;

	public event System.Action<EffectConfigGroup> onSettingsChanged;

	// Properties.

	public EffectConfigGroup currentConfigGroup
	{
		get
		{
			return _currentConfigGroup;
		}
		// Every assignment reapplies all parts, even for an unchanged group. Listeners are raised
		// last, so they see the finished state.
		private set
		{
			_currentConfigGroup = value;
			ApplyCameras(_currentConfigGroup.bloom);
			ApplyDistortion(_currentConfigGroup.distortion);
			ApplyLensFlares(_currentConfigGroup.lensFlares);
			ApplyRaysQuality(_currentConfigGroup.raysQuality);
			ApplySuppressingVolumes(_currentConfigGroup);
			ApplyPostProcessingStack(_currentConfigGroup);
			onSettingsChanged.InvokeSafe(_currentConfigGroup);
		}
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		// Volumes are created before the first apply so that ApplySuppressingVolumes has something
		// to update. Subscribing comes last.
		CreateSuppressingVolumes();
		ApplySettings();
		Subscribe();
	}

	protected override void OnDestroyInternal()
	{
		base.OnDestroyInternal();
		Unsubscribe();
	}

	void CreateSuppressingVolumes()
	{
		Transform parent = transform;
		foreach (int layer in _layers.GetLayers())
		{
			var volume = new EffectManagerInternal.EffectSuppresingVolume(layer, parent);
			_volumes.Add(volume);
		}
	}

	IList<Camera> FindAllSuitableCameras()
	{
		var allCamerasList = new List<Camera>(kEstimateSceneCameraCount);
		allCamerasList.FindSceneObjectsOfType(kEstimateSceneCameraCount);

		// Keeps only cameras that NonBlockedCameras accepts, copied into an array.
		return allCamerasList.Where(NonBlockedCameras).ToArray();
	}

	void ApplyCameras(BloomEffectConfig bloomConfig)
	{
		var cameras = FindAllSuitableCameras();
		for (int i = 0, count = cameras.Count; i < count; ++i)
		{
			// HDR needs both flags. For example, enabled true with hdr false gives allowHDR false.
			cameras[i].allowHDR = bloomConfig.enabled && bloomConfig.hdr;
		}
	}

	void ApplyDistortion(DistortionMode distortionMode)
	{
		// Only High turns the keyword on. Every other mode turns it off.
		if (distortionMode == DistortionMode.High)
		{
			Shader.EnableKeyword(kDistortionHighKeyword);
		}
		else
		{
			Shader.DisableKeyword(kDistortionHighKeyword);
		}
	}

	void ApplyLensFlares(bool lensFlaresEnabled)
	{
		if (lensFlaresEnabled)
		{
			Shader.EnableKeyword(kLensFlaresKeyword);
		}
		else
		{
			Shader.DisableKeyword(kLensFlaresKeyword);
		}
	}

	void ApplyRaysQuality(float quality)
	{
		// For example, 1.5 is sent as 1 and -0.2 as 0.
		Shader.SetGlobalFloat(kRaysQualityGlobalName, Mathf.Clamp01(quality));
	}

	void ApplySuppressingVolumes(EffectConfigGroup configGroup)
	{
		for (int i = 0, count = _volumes.Count; i < count; ++i)
		{
			_volumes[i].Apply(configGroup);
		}
	}

	void ApplyPostProcessingStack(EffectConfigGroup configGroup)
	{
		// Each PostProcessLayer's enabled flag is set straight from isPostProcessingStackEngaged.
		bool isPostProcessingDisabled = configGroup.isPostProcessingStackEngaged;

		var layers = new List<PostProcessLayer>(kEstimateSceneCameraCount);
		layers.FindAllSceneObjectsOfType(kEstimateSceneCameraCount);

		foreach (var layer in layers)
		{
			layer.enabled = isPostProcessingDisabled;
		}
	}

	void ApplySettings()
	{
		var settings = OptionsManager.I.settings;
		ApplySettings(settings);
	}

	void ApplySettings(SettingsData settings)
	{
		var currentEffectLevel = settings.effectsLevel;

		// Custom uses the player's own customEffects. Any other level takes the preset group from
		// _container.
		if (currentEffectLevel == EffectsLevel.Custom)
		{
			currentConfigGroup = settings.customEffects;
		}
		else
		{
			currentConfigGroup = _container.Get(currentEffectLevel).group;
		}
	}

	void OnSceneLoaded(SceneName sceneName)
	{
		// Cameras from a newly loaded scene missed the last apply: their HDR flag and post-processing
		// layers are pushed again on scene load.
		ApplyCameras(_currentConfigGroup.bloom);
		ApplyPostProcessingStack(_currentConfigGroup);
	}

	void Subscribe()
	{
		// Binds the SettingsData overload, so each settings change reselects the group.
		OptionsManager.onSettingsChanged += ApplySettings;
		SceneLoadManager.onSceneLoaded += OnSceneLoaded;
	}

	void Unsubscribe()
	{
		OptionsManager.onSettingsChanged -= ApplySettings;
		SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
	}

	static bool NonBlockedCameras(Camera camera)
	{
		// Searches the camera and its parents, inactive ones included. Any CameraHDRBlocker found
		// excludes the camera.
		return camera.GetComponentsInParent<EffectManagerDependent.CameraHDRBlocker>(true).IsNullOrEmpty();
	}

	public class ResourceAspect : UnityAutoSingleton.IResourceAspect
	{
		public string path
		{
			get
			{
				return "Prefabs/Managers/EffectManager";
			}
		}
	}
}
