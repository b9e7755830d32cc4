using System;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
	/// <summary>
	/// Options table of the settings: the effects level and the language step through their lists
	/// (each row's previous and next buttons call the table), the volume and vibration sliders set
	/// their values; every change is saved through OptionsManager.
	/// </summary>
	public class OptionsSettingsTable : BaseOptionsTable
	{
		[SerializeField] EffectsLevel[] _effectsLevels = new EffectsLevel[0];
		[SerializeField] SystemLanguage[] _languages = new SystemLanguage[0];
		[SerializeField] Slider _soundVolumeSlider = null;
		[SerializeField] Slider _musicVolumeSlider = null;
		[SerializeField] Slider _vibrationForceSlider = null;

		public override Name name { get { return Name.OptionsSettings; } }

		public override void Init(MasterMenuController owner)
		{
			base.Init(owner);
			InitSliders();
		}

		public void PreviousEffectsLevel()
		{
			StepEffectsLevel(-1);
		}

		public void NextEffectsLevel()
		{
			StepEffectsLevel(1);
		}

		public void PreviousLanguage()
		{
			StepLanguage(-1);
		}

		public void NextLanguage()
		{
			StepLanguage(1);
		}

		void StepEffectsLevel(int step)
		{
			SettingsData settings = OptionsManager.I.settings;
			settings.effectsLevel = Step(_effectsLevels, settings.effectsLevel, step);
			OptionsManager.I.Save(settings);
		}

		void StepLanguage(int step)
		{
			SettingsData settings = OptionsManager.I.settings;
			settings.language = Step(_languages, settings.language, step);
			OptionsManager.I.Save(settings);
		}

		void InitSliders()
		{
			SettingsData settings = OptionsManager.I.settings;
			_soundVolumeSlider.value = settings.soundVolume;
			_musicVolumeSlider.value = settings.musicVolume;
			_vibrationForceSlider.value = settings.vibrationForce;
			_soundVolumeSlider.onValueChanged.AddListener(OnSoundVolumeChanged);
			_musicVolumeSlider.onValueChanged.AddListener(OnMusicVolumeChanged);
			_vibrationForceSlider.onValueChanged.AddListener(OnVibrationForceChanged);
		}

		void OnSoundVolumeChanged(float value)
		{
			SettingsData settings = OptionsManager.I.settings;
			settings.soundVolume = value;
			OptionsManager.I.Save(settings);
		}

		void OnMusicVolumeChanged(float value)
		{
			SettingsData settings = OptionsManager.I.settings;
			settings.musicVolume = value;
			OptionsManager.I.Save(settings);
		}

		void OnVibrationForceChanged(float value)
		{
			SettingsData settings = OptionsManager.I.settings;
			settings.vibrationForce = value;
			OptionsManager.I.Save(settings);
		}

		/// <summary>
		/// The value step places after current in values, held at the ends; a current value not in
		/// the list steps from before the first.
		/// </summary>
		static T Step<T>(T[] values, T current, int step)
		{
			int index = Array.IndexOf(values, current) + step;
			return values[Mathf.Clamp(index, 0, values.Length - 1)];
		}
	}
}
