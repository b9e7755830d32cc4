/*
 * Drives the master menu's AudioMixer parameters and its UI click sound. Awake looks up the single
 * "Master/Sound" mixer group and subscribes to settings changes; Init, called after that, hands
 * the group and four initial sources to the UIAudioServer. Start applies the saved sound and music
 * volumes at once, while later settings changes tween them over one second each, sound first and
 * then music. Master and gameplay mute/unmute tween exposed mixer parameters on unscaled time, and
 * each channel keeps one tween that is killed before a new one starts.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Audio;

namespace MasterMenuInternal {
	public class MasterMenuAudioController : MonoBehaviour {
		private const int kInitialSourceCount = 4;

		private const float kSmoothSettingsVolumeAdjustmentDuration = 1f;
		private const float kSmoothGameplayFadeInDuration = 0.25f;
		private const float kSmoothGameplayFadeOutDuration = 0.25f;

		/// <summary>
		/// These must match the mixer asset's group path and exposed parameter names, or the
		/// lookups and SetFloat calls have no effect.
		/// </summary>
		private const string kSoundGroupPath = "Master/Sound";
		private const string kMasterVolumeParam = "MasterVolume";
		private const string kSoundVolumeParam = "SoundVolume";
		private const string kMusicVolumeParam = "MusicVolume";
		private const string kGameplayVolumeParam = "GameplayVolume";

		[SerializeField]
		private AudioMixer _mixer;

		[Header("Click")]
		[SerializeField]
		private AudioClip _clickClip;
		[SerializeField]
		private float _clickVolume = 0.7f;

		private UIAudioServer _server = new UIAudioServer();

		private MasterMenuController _owner;
		private AudioMixerGroup _soundMixerGroup;

		/// <summary>
		/// One tween per channel, so a new fade can kill the previous one instead of two tweens
		/// writing the same parameter.
		/// </summary>
		private Tween _settingsVolumeTween;
		private Tween _gameplayVolumeTween;
		private Tween _masterVolumeTween;

		public UIAudioServer server {
			get { return _server; }
		}

		public MasterMenuController owner {
			get { return _owner; }
		}

		private void Awake() {
			CaptureMixerGroups();
			OptionsManager.onSettingsChanged += OnSettingsChanged;
		}

		private void Start() {
			Refresh();
		}

		private void OnDestroy() {
			OptionsManager.onSettingsChanged -= OnSettingsChanged;
		}

		public void Init(MasterMenuController owner) {
			_owner = owner;

			// Relies on _soundMixerGroup having been captured in Awake.
			_server.Init(kInitialSourceCount, _soundMixerGroup, gameObject);
		}

		public void MuteMaster(float duration, float delay = 0) {
			_masterVolumeTween.KillSafe();
			// Mixer parameters take decibels, so linear 0 is converted through
			// VolumeLinearToDecibel.
			_masterVolumeTween = _mixer.DOSetFloat(kMasterVolumeParam, AudioUtility.VolumeLinearToDecibel(0), duration).SetUpdate(true);
			if (delay > 0) {
				// The delay postpones the fade's start; with the default of zero it begins
				// immediately.
				_masterVolumeTween.SetDelay(delay);
			}
		}

		public void UnmuteMaster(float duration, float delay = 0) {
			_masterVolumeTween.KillSafe();
			_masterVolumeTween = _mixer.DOSetFloat(kMasterVolumeParam, AudioUtility.VolumeLinearToDecibel(1), duration).SetUpdate(true);
			if (delay > 0) {
				_masterVolumeTween.SetDelay(delay);
			}
		}

		public void MuteGameplay() {
			_gameplayVolumeTween.KillSafe();
			_gameplayVolumeTween = _mixer.DOSetFloat(kGameplayVolumeParam, AudioUtility.VolumeLinearToDecibel(0), kSmoothGameplayFadeOutDuration).SetUpdate(true);
		}

		public void UnmuteGameplay() {
			_gameplayVolumeTween.KillSafe();
			_gameplayVolumeTween = _mixer.DOSetFloat(kGameplayVolumeParam, AudioUtility.VolumeLinearToDecibel(1), kSmoothGameplayFadeInDuration).SetUpdate(true);
		}

		public void PlayClickSound() {
			_server.Play(_clickClip, _clickVolume, 1f);
		}

		public void SetSoundVolume(float linearVolume) {
			// Sets the value instantly with no tween; Refresh uses this path for the initial
			// values.
			_mixer.SetFloat(kSoundVolumeParam, AudioUtility.VolumeLinearToDecibel(linearVolume));
		}

		public void SetMusicVolume(float linearVolume) {
			_mixer.SetFloat(kMusicVolumeParam, AudioUtility.VolumeLinearToDecibel(linearVolume));
		}

		private void Refresh() {
			var settings = OptionsManager.I.settings;

			SetSoundVolume(settings.soundVolume);
			SetMusicVolume(settings.musicVolume);
		}

		private void OnSettingsChanged(SettingsData settings) {
			var soundVolume = AudioUtility.VolumeLinearToDecibel(settings.soundVolume);
			var musicVolume = AudioUtility.VolumeLinearToDecibel(settings.musicVolume);

			_settingsVolumeTween.KillSafe();
			// Appended tweens run in order, so music starts changing only after sound finishes,
			// two seconds in all. The whole sequence runs on unscaled time.
			_settingsVolumeTween = DOTween.Sequence()
				.Append(_mixer.DOSetFloat(kSoundVolumeParam, soundVolume, kSmoothSettingsVolumeAdjustmentDuration))
				.Append(_mixer.DOSetFloat(kMusicVolumeParam, musicVolume, kSmoothSettingsVolumeAdjustmentDuration))
				.SetUpdate(true);
		}

		private void CaptureMixerGroups() {
			var groups = _mixer.FindMatchingGroups(kSoundGroupPath);
			// Zero or several matches leave _soundMixerGroup null, and Init then passes that null
			// to the server.
			if (groups.Length != 1) {
				return;
			}

			_soundMixerGroup = groups[0];
		}
	}
}
