/*
 * Pause table used during gameplay. It resumes play, opens options, asks to exit to desktop, and
 * confirms leaving a session, a race or a challenge. Each leave request opens a popup with a
 * two-entry action array, confirm then cancel. Leaving a session or a race preloads the
 * destination, fades the eclipse while muting master audio, loads the scene once the fade ends,
 * and then hides the menu. Leaving a challenge only closes the menu at frame end and raises the
 * button's leave event. Sliders, the popup controller and the scene load manager are cached in
 * Init, and the handlers rely on them.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace MasterMenuInternal {
    public class IngameTable : MasterMenuGeneralTable {
        /// <summary>
        /// Realtime pause before a session leave starts loading.
        /// </summary>
        const float kSlideDelay = 0.2f;

        [SerializeField] LeaveButtonExposed _leaveRaceButton;
        [SerializeField] LeaveButtonExposed _leaveChallengeButton;
        [SerializeField] IngameFullGameButton _fullGameButton;

        [SerializeField] EclipsePreset _leaveRaceEclipsePreset;
        [SerializeField] EclipsePreset _leaveSessionInEclipsePreset;
        [SerializeField] EclipsePreset _leaveSessionOutEclipsePreset;

        MasterMenuTableSlider _tableSlider;
        MasterMenuOptionsTableSlider _optionsTableSlider;
        MasterMenuPopupController _popupController;
        SceneLoadManager _sceneLoadManager;
        /// <summary>
        /// Popup callbacks in button order: index 0 confirms and index 1 cancels.
        /// </summary>
        readonly Action[] kLeaveSessionButtonActions;
        readonly Action[] kLeaveRaceButtonActions;
        readonly Action[] kLeaveChallengeButtonActions;


        public override Name name {get {return Name.Ingame;}}
        public override bool showBackButton {get {return false;}}
        public override bool showOptionsButton {get {return false;}}

        public LeaveButton leaveRaceButton {get {return _leaveRaceButton;}}
        public LeaveButton leaveChallengeButton {get {return _leaveChallengeButton;}}


        /// <summary>
        /// The arrays are filled here because C# field initializers cannot refer to instance
        /// methods.
        /// </summary>
        public IngameTable() {
            kLeaveSessionButtonActions   = new Action[] {OnLeaveSessionConfirm,   OnCancel};
            kLeaveRaceButtonActions      = new Action[] {OnLeaveRaceConfirm,      OnCancel};
            kLeaveChallengeButtonActions = new Action[] {OnLeaveChallengeConfirm, OnCancel};
        }


        #region Unity Callbacks
        public override void Init(MasterMenuController owner) {
            base.Init(owner);
            CaptureComponents();
        }
        #endregion


        #region User Action
        public void ResumeGame() {
            _owner.ambienceAudioController.Stop();
            _owner.owner.Hide(0.0f, false);
        }

        public void GoToOptions() {
            _optionsTableSlider.SlideToPrimaryTable();
        }

        public void GoToJourneySelection() {
            ConfirmAbandonSession();
        }

        public void ExitToDesktop() {
            _tableSlider.SlideTo(Name.ExitConfirmation);
        }
        #endregion


        #region Callback
        /// <summary>
        /// Before showing, decoration and ambience follow the active save slot's biome and slot,
        /// and the default route is highlighted.
        /// </summary>
        public override void PreShow() {
            base.PreShow();
            UpdateDecoration();
            _inputZone.ShowDefautRouteBacklight();
        }

        /// <summary>
        /// Only a forward arrival re-highlights the default route; a back slide leaves the
        /// backlight unchanged here.
        /// </summary>
        public override void PostSlideIn(bool isBack) {
            base.PostSlideIn(isBack);
            if (!isBack) {
                _inputZone.ShowBacklight(_inputZone.defaultRouteBacklight);
            }
        }
        #endregion


        #region Leave Confirmation
        public void ConfirmLeaveRace() {
            _popupController.Open(MasterMenuPopup.Name.LeaveRace, kLeaveRaceButtonActions);
        }

        public void ConfirmLeaveChallenge() {
            _popupController.Open(MasterMenuPopup.Name.LeaveChallenge, kLeaveChallengeButtonActions);
        }

        void ConfirmAbandonSession() {
            _popupController.Open(MasterMenuPopup.Name.AbandonSession, kLeaveSessionButtonActions);
        }

        /// <summary>
        /// The popup closes and this table locks before the coroutine starts, so no menu input is
        /// accepted during the transition.
        /// </summary>
        void OnLeaveSessionConfirm() {
            _popupController.Close(false);
            LockInteraction();
            StartCoroutine(OnLeaveSessionConfirmCoroutine());
        }

        /// <summary>
        /// After a 0.2 s realtime wait, preloads the master scene and fades in with the "in" preset
        /// while master audio mutes over the same duration and delay. Once the eclipse finishes, it
        /// loads the scene and waits for post-load. It then hides the menu, fades out with the
        /// "out" preset while unmuting, and clears the active slot's session last.
        /// </summary>
        IEnumerator OnLeaveSessionConfirmCoroutine() {
            MasterMenuAudioController audioController = _owner.audioController;
            yield return new WaitForSecondsRealtime(kSlideDelay);
            _sceneLoadManager.PreloadSceneAsync(SceneName.Master); // Ingame --> Master
            UIEclipse eclipse = _owner.eclipse;
            EclipseHelper.Fade(eclipse, _leaveSessionInEclipsePreset);
            audioController.MuteMaster(_leaveSessionInEclipsePreset.duration, _leaveSessionInEclipsePreset.delay);
            yield return eclipse.wait;
            _sceneLoadManager.LoadScene(SceneName.Master);
            yield return _sceneLoadManager.postloadAwait;
            _owner.Hide(false, 0.0f, null);
            EclipseHelper.Fade(eclipse, _leaveSessionOutEclipsePreset);
            audioController.UnmuteMaster(_leaveSessionOutEclipsePreset.duration, _leaveSessionOutEclipsePreset.delay);
            SaveManager.I.activeSlot.ClearSession();
        }

        void OnLeaveRaceConfirm() {
            StartCoroutine(OnLeaveRaceConfirmCoroutine());
        }

        /// <summary>
        /// Raises the leave event and locks the popup first, then preloads the landing scene that
        /// SceneHelper maps from the current scene. After the eclipse covers the screen the scene
        /// loads. After post-load, the default route is re-highlighted, the popup closes, ambience
        /// stops and the menu hides. The eclipse and master audio are then restored with zero
        /// duration.
        /// </summary>
        IEnumerator OnLeaveRaceConfirmCoroutine() {
            _leaveRaceButton.RaiseOnLeave();
            _popupController.LockInteraction();
            MasterMenuAudioController audioController = _owner.audioController;
            SceneName curName = _sceneLoadManager.currentSceneName;
            SceneName nextScene = SceneHelper.GetLanding(curName);
            _sceneLoadManager.PreloadSceneAsync(nextScene);
            UIEclipse eclipse = _owner.eclipse;
            EclipseHelper.Fade(eclipse, _leaveRaceEclipsePreset);
            audioController.MuteMaster(_leaveRaceEclipsePreset.duration, _leaveRaceEclipsePreset.delay);
            yield return eclipse.wait;
            _sceneLoadManager.LoadScene(nextScene);
            yield return _sceneLoadManager.postloadAwait;
            _inputZone.ShowDefautRouteBacklight();
            _popupController.Close(false);
            _owner.ambienceAudioController.Stop();
            _owner.owner.Hide(0.0f, false);
            eclipse.Hide();
            audioController.UnmuteMaster(0.0f, 0.0f);
        }

        /// <summary>
        /// Defers all closing work to the end of the current frame; the leave event is raised only
        /// after the menu is hidden.
        /// </summary>
        void OnLeaveChallengeConfirm() {
            StartCoroutine(CoroutineUtility.FrameEndAction(delegate {
                _popupController.Close(false);
                _owner.ambienceAudioController.Stop();
                _owner.owner.Hide(0.0f, false);
                _leaveChallengeButton.RaiseOnLeave();
            }));
        }

        void OnCancel() {
            _popupController.Close(false);
        }
        #endregion


        #region Internal
        /// <summary>
        /// Caches owner sub-controllers and the scene load manager singleton; leave and navigation
        /// handlers read these fields, so Init must run first.
        /// </summary>
        void CaptureComponents() {
            _tableSlider = _owner.tableSlider;
            _optionsTableSlider = _owner.optionsTableSlider;
            _popupController = _owner.popupController;
            _sceneLoadManager = SceneLoadManager.I;
        }

        /// <summary>
        /// Opens the decoration matching the active slot's biome and plays ambience for that slot.
        /// </summary>
        void UpdateDecoration() {
            SaveManager saveMgr = SaveManager.I;
            BiomeName name = saveMgr.activeSlot.biomeName;
            SaveSlot slot = saveMgr.activeSlot;
            _owner.decorationController.Open(name, true);
            _owner.ambienceAudioController.Play(slot);
        }
        #endregion
    }
}
