/*
 * Defines the player's settings and their versioned JSON form. SettingsData.Default leaves
 * resolution, language and effects level at their unset values, and OptionsManager replaces the
 * resolution and language after loading. SettingsSaveData stores a Payload in which the language
 * and effects level are enum names. It converts to and from SettingsData through implicit
 * operators. It uses OptionsSaveData for the version check, with NullGameplaySaveData as its older
 * type.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[Serializable]
public struct SettingsData
{
	/// <summary>
	/// The volumes start at the halfway point and camera shake and vibration at full.
	/// </summary>
	public static SettingsData Default => new SettingsData
	{
		vsync = true,
		fullscreen = true,

		soundVolume = 0.5f,
		musicVolume = 0.5f,

		cameraShake = 1.0f,
		vibrationForce = 1.0f,

		resolution = ScreenResolution.Undefined,
		language = SystemLanguage.Unknown,
		effectsLevel = EffectsLevel.Undefined,

		customEffects = EffectConfigGroup.Default
	};

	public bool vsync;
	public bool fullscreen;

	public float soundVolume;
	public float musicVolume;

	public float cameraShake;
	public float vibrationForce;

	public ScreenResolution resolution;
	public SystemLanguage language;
	public EffectsLevel effectsLevel;
	/// <summary>
	/// EffectManager uses this only when effectsLevel is Custom.
	/// </summary>
	public EffectConfigGroup customEffects;
}

/// <summary>
/// The main purpose of this class is serialization and deserialization of SettingsData to JSON format.
/// </summary>
[System.Serializable]
public class SettingsSaveData : OptionsSaveData<NullGameplaySaveData>
{
	#region Serializable struct

	[System.Serializable]
	struct Payload
	{
		public bool vsync;
		public bool fullscreen;

		public float soundVolume;
		public float musicVolume;

		public float cameraShake;
		public float vibrationForce;

		/// <summary>
		/// Kept as the struct itself, unlike language and effects level, which are stored as names.
		/// </summary>
		public ScreenResolution resolution;
		public string language;
		public string effectsLevel;
		public EffectConfigGroup customEffects;

		public static implicit operator Payload(SettingsData source)
		{
			// Enum fields become names here and are parsed back in the reverse conversion.
			var retVal = new Payload
			{
				vsync = source.vsync,
				fullscreen = source.fullscreen,

				soundVolume = source.soundVolume,
				musicVolume = source.musicVolume,

				cameraShake = source.cameraShake,
				vibrationForce = source.vibrationForce,

				resolution = source.resolution,
				effectsLevel = EnumUtility.ToName(source.effectsLevel),
				customEffects = source.customEffects,

				language = EnumUtility.ToName(source.language)
			};

			return retVal;
		}

		public static implicit operator SettingsData(Payload source)
		{
			SystemLanguage language;
			// An unreadable name becomes Unknown, which OptionsManager then replaces with the
			// vendor's language.
			EnumUtility.TryParse(source.language, out language, SystemLanguage.Unknown);

			EffectsLevel effectsLevel;
			// An unreadable name becomes Undefined.
			EnumUtility.TryParse(source.effectsLevel, out effectsLevel, EffectsLevel.Undefined);

			var retVal = new SettingsData
			{
				vibrationForce = source.vibrationForce,
				vsync = source.vsync,
				fullscreen = source.fullscreen,
				soundVolume = source.soundVolume,
				musicVolume = source.musicVolume,
				cameraShake = source.cameraShake,
				resolution = source.resolution,
				customEffects = source.customEffects,

				effectsLevel = effectsLevel,
				language = language
			};

			return retVal;
		}
	}

	#endregion

	public const int kVersion = 0;

	[SerializeField]
	Payload _payload;

	protected override int version => kVersion;

	#region Constructors

	public SettingsSaveData()
	{
		// Starts from the defaults, so fields missing from the JSON keep them.
		_payload = SettingsData.Default;
	}

	#endregion

	#region Conversions

	public static implicit operator SettingsSaveData(SettingsData source)
	{
		var retVal = new SettingsSaveData();
		retVal._payload = source;
		return retVal;
	}

	public static implicit operator SettingsData(SettingsSaveData source)
	{
		return source._payload;
	}

	#endregion

	/// <summary>
	/// Reached only for a file version below 0. No migration is done.
	/// </summary>
	protected override void Update(NullGameplaySaveData prevVersion)
	{
	}
}
