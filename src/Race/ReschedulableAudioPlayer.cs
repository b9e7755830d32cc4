/*
 * Plays an AudioSource at a scheduled DSP time and keeps that schedule across master-menu pauses.
 * Start subscribes to menu state events and OnDestroy unsubscribes. Opening the menu records the
 * DSP time and resets a still-pending start, and closing the menu reschedules it later by how long
 * the menu stayed open.
 */
using UnityEngine;

namespace Race {
	[RequireComponent(typeof(AudioSource))]
	public class ReschedulableAudioPlayer : MonoBehaviour {
		[SerializeField]
		[Optional]
		private AudioSource _source;

		private double _startTime;
		private double _pauseTime;

		public AudioSource source {
			get { return _source; }
		}

		public bool isScheduled {
			get { return _startTime > AudioSettings.dspTime; }
		}

		public double length {
			get {
				var clip = _source.clip;
				if (clip != null) {
					// Seconds of audio: 88200 samples at 44100 Hz gives 2.0.
					return clip.samples / (double) clip.frequency;
				}
				else {
					return 0.0;
				}
			}
		}

		private void Awake() {
			if (!_source) {
				_source = GetComponent<AudioSource>();
			}
		}

		private void Start() {
			Subscribe();
		}

		private void OnDestroy() {
			Unsubscribe();
		}

		public void PlayScheduled(double dspTime) {
			_startTime = dspTime;
			_source.PlayScheduled(_startTime);
		}

		private void OnMasterMenuOpen() {
			_pauseTime = AudioSettings.dspTime;
			// Only a start that is still ahead of the pause moment is touched; audio already
			// running is left alone.
			if (_source.isPlaying && _startTime >= _pauseTime) {
				_source.SetScheduledStartTime(double.MinValue);
			}
		}

		private void OnMasterMenuClosed() {
			if (_source.isPlaying && _startTime >= _pauseTime) {
				// Start 10.0, opened at 8.0, closed at 11.0: dt is 3.0, so the new start is 13.0,
				// keeping the 2-second lead.
				var dt = AudioSettings.dspTime - _pauseTime;
				_startTime += dt;
				_source.SetScheduledStartTime(_startTime);
			}
		}

		private void OnMasterMenuStateChanged(MasterMenuState state) {
			switch (state) {
				case MasterMenuState.Open: {
					OnMasterMenuOpen();
					break;
				}
				case MasterMenuState.Closed: {
					OnMasterMenuClosed();
					break;
				}
			}
		}

		private void Subscribe() {
			MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
		}

		private void Unsubscribe() {
			// Avoids reaching into the menu once it has already been destroyed.
			if (!MasterMenu.isDestroyed) {
				MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
			}
		}
	}
}
