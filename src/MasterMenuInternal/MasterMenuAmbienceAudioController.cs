/*
 * Plays looping biome ambience for the save slot currently shown in the master menu. Init creates
 * one SlotAudioPlayer per journey-table slot, and each player adds AudioSources to this game
 * object. Play(SaveSlot) picks that slot's player and the container's clips for its biome, falling
 * back to BiomeName.NONE while the tutorial state is None or Intro. At most one player is current
 * (_last): starting another one fades the previous player out, and replaying the current one does
 * nothing. Each SourceWrapper fades its source with an unscaled-time DOTween tween, killing any
 * earlier tween first.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DALRITRO.Utilities;
using UnityEngine;

namespace MasterMenuInternal {
	public class MasterMenuAmbienceAudioController : MonoBehaviour {
		[SerializeField]
		private MasterMenuBiomeAmbienceContainer _ambienceContainer;

		private MasterMenuController _owner;
		/// <summary>
		/// The player that is currently sounding; null means none, which is what Resume checks
		/// before restarting the active slot.
		/// </summary>
		private SlotAudioPlayer _last;

		private List<SlotAudioPlayer> _players;

		public void Init(MasterMenuController owner) {
			_owner = owner;
			InitPlayers();
		}

		public void Play(SaveSlot slot) {
			// slotID indexes _players directly, so it must be below the slot count read in
			// InitPlayers, and Init must already have run.
			var player = _players[slot.slotID];
			BiomeName biome = (slot.tutorialState == TutorialState.None || TutorialState.Intro == slot.tutorialState)
				? BiomeName.NONE : slot.biomeName.value;
			Play(player, _ambienceContainer[biome]);
		}

		public void Resume() {
			if (_last == null) {
				var active = SaveManager.I.activeSlot;
				Play(active);
			}
		}

		public void Stop() {
			if (_last != null) {
				_last.StopImmediately();
				_last = null;
			}
		}

		public void Stop(float duration) {
			if (_last != null) {
				_last.Stop(duration);
				_last = null;
			}
		}

		private void Play(SlotAudioPlayer player, MasterMenuBiomeAmbienceContainer.AudioData[] data) {
			// Returning early here means that reselecting the playing slot does not restart or
			// re-fade its clips.
			if (player == _last) {
				return;
			}

			if (_last != null) {
				// The parameterless Stop fades the old player out over 0.5 s instead of cutting it
				// off.
				_last.Stop();
			}

			_last = player;

			player.Play(data);
		}

		private void InitPlayers() {
			var count = _owner.journeySelectioTable.slotCount;

			_players = new List<SlotAudioPlayer>(count);

			for (var i = 0; i < count; ++i) {
				_players.Add(new SlotAudioPlayer(gameObject));
			}
		}

		private class SlotAudioPlayer {
			private const int kDefaultSourceCount = 1;

			private GameObject _owner;
			private List<SourceWrapper> _wrappers;

			public SlotAudioPlayer(GameObject owner) {
				_owner = owner;
				_wrappers = new List<SourceWrapper>();
				for (int i = 0; i < kDefaultSourceCount; ++i) {
					_wrappers.Add(AddSource());
				}
			}

			private SourceWrapper AddSource() {
				return new SourceWrapper(_owner.AddComponent<AudioSource>());
			}

			public void Play(MasterMenuBiomeAmbienceContainer.AudioData[] data) {
				if (data == null || data.Length == 0) {
					return;
				}

				// Sources are cut, not faded, before they are reassigned, so no old clip keeps
				// fading under the new one.
				StopImmediately();

				var wrappersCount = _wrappers.Count;
				var dataCount = data.Length;

				// Sources only ever grow. With 1 wrapper and 3 clips, 2 are added. With 3 wrappers
				// and 1 clip, wrappers 1 and 2 stay stopped from the call above.
				var delta = dataCount - wrappersCount;
				if (delta > 0) {
					for (int i = 0; i < delta; ++i) {
						_wrappers.Add(AddSource());
					}
				}

				for (int i = 0; i < dataCount; ++i) {
					_wrappers[i].Play(data[i]);
				}
			}

			public void Stop() {
				var count = _wrappers.Count;
				for (int i = 0; i < count; ++i) {
					_wrappers[i].Stop();
				}
			}

			public void Stop(float duration) {
				var count = _wrappers.Count;
				for (int i = 0; i < count; ++i) {
					_wrappers[i].Stop(duration);
				}
			}

			public void StopImmediately() {
				var count = _wrappers.Count;
				for (int i = 0; i < count; ++i) {
					_wrappers[i].StopImmediately();
				}
			}

			private class SourceWrapper {
				private const float kFadeInDuration = 0.5f;
				private const float kFadeOutDuration = 0.5f;

				private AudioSource _source;
				private Tween _tween;

				public SourceWrapper(AudioSource source) {
					_source = source;
					source.playOnAwake = false;
					source.loop = true;
					source.spatialBlend = 0;
				}

				public void Play(MasterMenuBiomeAmbienceContainer.AudioData data) {
					// Killing first stops a pending fade-out from calling Stop on the new clip
					// when that fade completes.
					_tween.KillSafe();

					_source.outputAudioMixerGroup = data.mixerGroup;
					_source.clip = data.clip;
					_source.volume = 0;
					_source.Play();
					// SetUpdate(true) runs the fade on unscaled time, so it still advances when
					// timeScale is zero.
					_tween = _source.DOFade(data.volume, kFadeInDuration).SetUpdate(true);
				}

				public void Stop() {
					Stop(kFadeOutDuration);
				}

				public void Stop(float duration) {
					_tween.KillSafe();
					// The source stops only when the fade reaches zero; killing this tween earlier
					// leaves the source playing at partial volume.
					_tween = _source.DOFade(0, duration).OnComplete(_source.Stop).SetUpdate(true);
				}

				public void StopImmediately() {
					_tween.KillSafe();
					_source.Stop();
				}
			}
		}
	}
}
