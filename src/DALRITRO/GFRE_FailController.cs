/*
 * Tracks one timed input window on the DSP audio clock and reports its outcome once. Schedule sets
 * the window and the callbacks, Update activates the window while the clock is inside it, and
 * SetFailed marks a miss with the expected color. A miss is reported at once, and a success only
 * after the window ends. Either callback clears both callbacks, and while the master menu is open
 * Update is skipped.
 */
using UnityEngine;

namespace DALRITRO
{
	public class GFRE_FailController : MonoBehaviour
	{
		// Editing --------------------------------------------------------------------

		[SerializeField]
		private GFRE_HintsManager hintController;

		// Members --------------------------------------------------------------------

		private GFRE.NoteColor correctColor;
		/// <summary>
		/// When DisableKeyCheck clears this, CheckNote accepts every note.
		/// </summary>
		private bool _isKeyCheckEnabled = true;
		private System.Action _onSuccess;
		private System.Action<GFRE.NoteColor> _onFail;
		private double _startTime;
		private double _endTime;
		private double _pauseStartTime;
		private double _pauseLenght;
		private	bool _isActive;
		private bool _isDone;
		private bool _isFailed;
		private bool _isPaused;

		// MonoBehaviour --------------------------------------------------------------

		private void Awake()
		{
			Subscribe();
		}
		private void OnDestroy()
		{
			UnSubscribe();
		}
		
		// Custom Members -------------------------------------------------------------
		
		
		protected void Subscribe()
		{
			MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
		}

		protected void UnSubscribe()
		{
			if(MasterMenu.isDestroyed == false)
				MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
		}

		protected void OnMasterMenuStateChanged(MasterMenuState state)
		{
			switch (state)
			{
				case MasterMenuState.Open:
					_pauseStartTime = AudioSettings.dspTime;
					_isPaused = true;
					break;
				case MasterMenuState.Closed:
					// Shifts the window by the pause so it keeps its place against the audio: a
					// 10–12 s window, with the menu opened at 11 and closed at 14, becomes 13–15.
					_pauseLenght = AudioSettings.dspTime - _pauseStartTime;
					_startTime += _pauseLenght;
					_endTime += _pauseLenght;
					_isPaused = false;
					break;
			}
		}

		/// <summary>
		/// Resets the window flags but leaves _isPaused and the key check as they are; callbacks
		/// from an earlier Schedule are replaced.
		/// </summary>
		public void Schedule(double startTime, double endTime, System.Action onSuccess, System.Action<GFRE.NoteColor> onFail)
		{
			_startTime = startTime;
			_endTime = endTime;
			_isActive = false;
			_isDone = false;
			_isFailed = false;
			_onSuccess = onSuccess;
			_onFail = onFail;
		}

		public void Update()
		{
			if(_isPaused)
				return;
			
			double currentTime = AudioSettings.dspTime;
			if(currentTime > _startTime)
			{
				if(currentTime < _endTime)
				{
					if(_isDone == false)
					{
						_isActive = true;
					}
				}
				else
				{
					if(_isActive)
					{
						_isDone = true;
					}
				}
			}
			// A miss ends the window early, and _isDone stays set so later frames inside the
			// window do not reactivate it.
			if(_isActive && _isFailed)
			{
				_isActive = false;
				_isDone = true;
				RaiseFailCallback();
			}
			// Reached once the clock passes the window end while the window is still active; with
			// no miss recorded, this is the success path.
			if(_isActive && _isDone)
			{
				_isActive = false;
				_isDone = false;
				if(_isFailed)
					RaiseFailCallback();
				else
					RaiseSuccessCallback();
			}
		}

		private void RaiseSuccessCallback()
		{
			if(_onSuccess is null)
				return;
			_onSuccess();
			ClearCallbacks();
		}

		private void RaiseFailCallback()
		{
			if(_onFail is null)
				return;
			_onFail(correctColor);
			ClearCallbacks();
		}

		private void ClearCallbacks()
		{
			_onSuccess = null;
			_onFail = null;
		}

		public void SetFailed(GFRE.NoteColor correctColor)
		{
			// Misses outside the active window are ignored.
			if(_isActive == false)
				return;
			this.correctColor = correctColor;
			_isFailed = true;
		}

		public void DisableKeyCheck()
		{
			_isKeyCheckEnabled = false;
		}

		public bool CheckNote(GFRE.NoteColor noteColor)
		{
			if (!_isKeyCheckEnabled)
				return true;
			
			return hintController.CheckNote(noteColor);
		}
	}
}
