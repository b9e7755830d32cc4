/*
 * Opens the master menu after a stretch with no input, but only while state is on. Setting state
 * starts or stops the silence detector. Menu state changes stop the detector while the menu is
 * open or sliding down, and restart it on close if state is on. The constructor subscribes to both
 * events; Dispose, or the finalizer, unsubscribes once and disposes the detector.
 */
using System;
using InputExtra;

namespace Race
{
	public class InputSilenceHandler : IDisposable
	{
		public const float kDefaultSilenceDuration = 60;

		private InputSilenceDetector _detector;

		private bool _internalState;

		private bool _isDisposed;

		public bool state
		{
			get
			{
				return _internalState;
			}
			set
			{
				_internalState = value;
				if (_internalState)
				{
					_detector.Run(silenceDuration);
				}
				else
				{
					_detector.Stop();
				}
			}
		}

		public float silenceDuration
		{
			get
			{
				return _detector.silenceDuration;
			}
			set
			{
				_detector.silenceDuration = value;
			}
		}

		public InputSilenceHandler(float silenceDuration = kDefaultSilenceDuration)
		{
			_detector = new InputSilenceDetector();
			this.silenceDuration = silenceDuration;
			Subscribe();
		}

		public void Dispose()
		{
			DisposeInternal();
			GC.SuppressFinalize(this);
		}

		protected virtual void DisposeInternal()
		{
			// The flag makes a repeated Dispose call do nothing.
			if (_isDisposed)
			{
				return;
			}

			Unsubscribe();
			_detector.Dispose();
			_isDisposed = true;
		}

		~InputSilenceHandler()
		{
			DisposeInternal();
		}

		private void OnInputSilence()
		{
			// Ignores a silence event that arrives after state was turned off.
			if (!_internalState)
			{
				return;
			}

			var menu = MasterMenu.I;
			if (menu.state == MasterMenuState.Closed)
			{
				menu.Show();
			}
		}

		private void OnMasterMenuStateChanged(MasterMenuState menuState)
		{
			switch (menuState)
			{
				case MasterMenuState.Open:
				case MasterMenuState.SlideDown:
					// No silence check runs while the menu is open or sliding down, so it is not
					// shown again.
					_detector.Stop();
					break;
				case MasterMenuState.Closed:
					if (_internalState)
					{
						_detector.Run(silenceDuration);
					}
					break;
			}
		}

		private void Subscribe()
		{
			_detector.onSilence += OnInputSilence;
			MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
		}

		private void Unsubscribe()
		{
			_detector.onSilence -= OnInputSilence;
			// The menu unsubscribe is skipped once the menu has been destroyed.
			if (!MasterMenu.isDestroyed)
			{
				MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
			}
		}
	}
}
