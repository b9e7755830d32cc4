/*
 * Runs the master menu's lifecycle. Init wires every sub-controller once, in a fixed order. Show
 * and Hide then fade the canvas group and toggle the camera slave, decorations, ambience and
 * gameplay mute, setting TimeManager to 0 on show and restoring it on hide. Each state change is
 * reported through onStateChanged. SlideDownAndHide moves the camera to a low point before hiding,
 * and a later Show cancels that slide if it is still playing. QuitApp locks input, fades out,
 * waits for the eclipse and the save indicator, then quits.
 */
#region Using Directives

using System;
using System.Collections;

using Rewired;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

using DALRITRO.Utilities;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

#endregion

namespace MasterMenuInternal
{
	public class MasterMenuController : MonoBehaviour
	{
		[SerializeField] WunderCamera _camera 						= null;
		[SerializeField] CanvasGroup _canvasGroup 					= null;
		[SerializeField] Transform _cameraLowPoint					= null;

		[Header("Internals")]
		[SerializeField] MasterMenuAllTableData _allTableData 		= null;
	    [SerializeField]
		MasterMenuInputZoneManager _inputZoneManager	            = null;
		[SerializeField] MasterMenuTopArrowsController _topArrowsController = null;
		[SerializeField] MasterMenuTableSlider _tableSlider 		= null;
		[SerializeField] MasterMenuOptionsTableSlider _optionsTableSlider = null;
		[SerializeField] MasterMenuDebugTableSlider _debugTableSlider = null;
	    [SerializeField]
		MasterMenuPopupController _popupController 					= null;
		[SerializeField] MasterMenuDecorationController _decorationController = null;
		[SerializeField] MasterMenuAudioController _audioController = null;
		[SerializeField] MasterMenuSlotCardController _slotCardController = null;
		[SerializeField] MasterMenuNotificationReceiver _notificationReceiver = null;
		[SerializeField] MasterMenuCornerButtonsController _cornerButtonsController = null;
		[SerializeField] MasterMenuSlideAudioController _slideAudioController = null;
		[SerializeField] MasterMenuAmbienceAudioController _ambienceAudioController = null;
		[SerializeField] MasterMenuCameraController _canvasAspectController = null;
		[SerializeField] MasterMenuTitleController _titleController = null;
		[SerializeField] Transform _tableRoot 						= null;
		[SerializeField] UIEclipse _eclipse 						= null;

		[Header("Spec. tables")]
		[SerializeField] JourneySelectionTable _journeySelectioTable = null;
		[SerializeField] IngameTable _ingameTable = null;

		[Header("Other")]
		[SerializeField] EclipsePreset _quitEclipsePreset 			= null;
		/// <summary>
		/// Created with the controller rather than assigned in the inspector, so it is never null.
		/// </summary>
		MasterMenuSceneLoader _sceneLoader 		                    = new MasterMenuSceneLoader();

		Tween _fadeTween 						= null;
		/// <summary>
		/// Kept with its full tween type so CancelSlideDown can read startValue, the camera
		/// position when the slide began.
		/// </summary>
		TweenerCore<Vector3, Vector3, VectorOptions> _slideDownTween = null;

		MasterMenuState _state 					= MasterMenuState.Closed;
		MasterMenu _owner 						= null;

	    public event Action<MasterMenuState> onStateChanged;

		public WunderCamera camera { get { return _camera; } }
		public MasterMenu owner { get { return _owner; } }
		public UIAudioServer audioServer { get { return _audioController.server; } }
		public MasterMenuAudioController audioController { get { return _audioController; } }
		public MasterMenuInputZoneManager inputZoneManager { get { return _inputZoneManager; } }
		public MasterMenuTopArrowsController topArrowsController { get { return _topArrowsController; } }
		public MasterMenuTableSlider tableSlider { get { return _tableSlider; } }
		public MasterMenuOptionsTableSlider optionsTableSlider { get { return _optionsTableSlider; } }
		public MasterMenuDebugTableSlider debugTableSlider { get { return _debugTableSlider; } }
		public MasterMenuPopupController popupController { get { return _popupController; } }
		public MasterMenuDecorationController decorationController { get { return _decorationController; } }
		public MasterMenuAllTableData allTableData { get { return _allTableData; } }
		public MasterMenuSlotCardController slotCardController { get { return _slotCardController; } }
		public MasterMenuNotificationReceiver notificationReceiver { get { return _notificationReceiver; } }
		public MasterMenuSceneLoader sceneLoader { get { return _sceneLoader; } }
		public MasterMenuCornerButtonsController cornerButtonsController { get { return _cornerButtonsController; } }
		public MasterMenuSlideAudioController slideAudioController { get { return _slideAudioController; } }
		public MasterMenuAmbienceAudioController ambienceAudioController { get { return _ambienceAudioController; } }
		public JourneySelectionTable journeySelectioTable { get { return _journeySelectioTable; } }
		public IngameTable ingameTable { get { return _ingameTable; } }
		public UIEclipse eclipse { get { return _eclipse; } }
		public Transform tableRoot { get { return _tableRoot; }}
		public MasterMenuState state { get { return _state; } }

		public void Init(MasterMenu owner)
		{
			_owner = owner;
			InitComponents();
		}

		/// <summary>
		/// Order matters here. The table slider receives the corner back button before the corner
		/// buttons receive the table slider. The audio controller is initialized before the slide
		/// audio controller, which reads its server during its own Init.
		/// </summary>
		void InitComponents()
		{
			_allTableData.Init();
			_inputZoneManager.Init();
			_topArrowsController.Init(this);
			_audioController.Init(this);
			_ambienceAudioController.Init(this);
			_decorationController.Init(this);
			_popupController.Init(this);
			_slotCardController.Init(this);
			_optionsTableSlider.Init(this);
			_debugTableSlider.Init(this);
			_tableSlider.Init(this, _cornerButtonsController.backButton);
			_cornerButtonsController.Init(this, _tableSlider);
			_slideAudioController.Init(this);
			_canvasAspectController.Init();
			_titleController.Init(this);
			_eclipse.Init();
		}

		public void HideStaticControls()
		{
			_cornerButtonsController.Hide();
			_topArrowsController.Hide();
		}

		/// <summary>
		/// Cancels a running slide first, so the camera is back at its start position before the
		/// menu appears. State becomes Open and the event fires at once, even while the fade is
		/// still running; input is only unlocked at frame end.
		/// </summary>
		public void Show(float duration = 0f)
		{
			CancelSlideDown();
			FadeTo(1f, duration);
			_camera.slave.enabled = true;
			_decorationController.Show();
			_ambienceAudioController.Resume();
			_audioController.MuteGameplay();
			_tableSlider.PreShowActiveTable();
			UnlockInteraction();
			TimeManager.I.Set(0f);
			_state = MasterMenuState.Open;
			onStateChanged.InvokeSafe(_state);
		}

		/// <summary>
		/// State and input lock change immediately, but the camera, ambience, decorations, time
		/// restore and the event wait for the fade to finish. With duration 0 all of this happens
		/// inside this call, because FadeTo invokes the callback synchronously.
		/// </summary>
		public void Hide(bool unmuteGameplay = true, float duration = 0f, Action onComplete = null)
		{
			_state = MasterMenuState.Closed;
			LockInteraction();

			if(unmuteGameplay)
				_audioController.UnmuteGameplay();

			FadeTo(0f, duration, onComplete: ()=>
			{
				_camera.slave.enabled = false;
				_ambienceAudioController.Stop();
				_decorationController.Hide();
				_tableSlider.PostHideActiveTable();
				TimeManager.I.Restore();
				onStateChanged.InvokeSafe(_state);
				onComplete.InvokeSafe();
			});
		}

		/// <summary>
		/// The 1.6 s move uses SetUpdate(true), so it runs on DOTween's independent update and
		/// ignores the time scale. Gameplay is unmuted up front, so the completion passes false to
		/// Hide and only then puts the camera back where it was. The SlideDown state is raised now,
		/// before the move ends.
		/// </summary>
		public void SlideDownAndHide()
		{
			_audioController.UnmuteGameplay();
			Transform cameraTransform = _camera.transform;
			Vector3 originalCameraPosition = cameraTransform.position;
			_slideDownTween = cameraTransform
				.DOMove(_cameraLowPoint.position, 1.6f)
				.SetUpdate(true)
				.OnComplete(()=>
				{
					Hide(false);
					cameraTransform.position = originalCameraPosition;
					_tableSlider.JumpToIngame();
				});
			_state = MasterMenuState.SlideDown;
			onStateChanged.InvokeSafe(_state);
		}

		/// <summary>
		/// Acts only while the slide is playing. Killing the tween means its OnComplete, and so
		/// Hide, never runs. The camera is reset to the tween's start value and the table slider
		/// jumps to ingame, just as a finished slide would leave it.
		/// </summary>
		void CancelSlideDown()
		{
			if (_slideDownTween != null && _slideDownTween.IsPlaying())
			{
				Vector3 originalCameraPos = _slideDownTween.startValue;
				_slideDownTween.Kill();
				_slideDownTween = null;
				_camera.transform.position = originalCameraPos;
				_tableSlider.JumpToIngame();
			}
		}

		public void LockInteraction()
		{
			_canvasGroup.interactable = false;
			_canvasGroup.blocksRaycasts = false;
			_inputZoneManager.Disable();
		}

		/// <summary>
		/// Locking takes effect immediately, but unlocking is deferred to the end of the current
		/// frame through a coroutine.
		/// </summary>
		public void UnlockInteraction()
		{
			StartCoroutine(CoroutineUtility.FrameEndAction(UnlockInteractionInternal));
		}

		void UnlockInteractionInternal()
		{
			_canvasGroup.interactable = true;
			_canvasGroup.blocksRaycasts = true;
			_inputZoneManager.Enable();
		}

		public void QuitApp()
		{
			StartCoroutine(QuitCoroutine());
		}

		/// <summary>
		/// Order of steps: show the save indicator, start the eclipse fade, lock the current input
		/// zone and mute master audio over the preset's duration and delay. It then waits for the
		/// eclipse, then the save indicator, then a further 0.25 s of real time before quitting.
		/// </summary>
		IEnumerator QuitCoroutine()
		{
			SaveIndicator saveIndicator = SaveIndicator.I;
			saveIndicator.Show();
			EclipseHelper.Fade(_eclipse, _quitEclipsePreset);
			_inputZoneManager.currentZone.Lock();
			_audioController.MuteMaster(_quitEclipsePreset.duration, _quitEclipsePreset.delay);
			yield return _eclipse.wait;
			yield return saveIndicator.wait;
			yield return new WaitForSecondsRealtime(0.25f);
			ApplicationUtility.Quit();
		}

		/// <summary>
		/// Kills any running fade first, so a Show during a timed Hide drops Hide's completion
		/// callback. Example: FadeTo(0f) sets alpha to 0 and invokes onComplete at once; FadeTo(0f,
		/// 0.5f) tweens alpha on the independent update instead.
		/// </summary>
		void FadeTo(float alpha, float duration = 0f, TweenCallback onComplete = null)
		{
			_fadeTween.KillSafe();

			if (duration <= 0f)
			{
				_canvasGroup.alpha = alpha;
				onComplete.InvokeSafe();
			}
			else
			{
				_fadeTween = _canvasGroup
					.DOFade(alpha, duration)
					.SetUpdate(true)
					.OnComplete(onComplete);
			}
		}
    }
}
