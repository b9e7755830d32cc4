/*
 * Runs a scripted deer encounter after the vehicle crashes. NFE_Trigger spawns this object
 * inactive and calls Init, then PrepareGameplay at the crash, PrepareEvent when the fail sequence
 * prepares, and Run when it runs. Run makes Chu stand up, and the end of standup starts the walk
 * coroutine: the brother walks away, Chu's dialogue plays, and walking is unlocked. Entering the
 * zoom modifier takes over the walk, brings Chu to the deer and opens the choice popup; accept and
 * decline then update the save and switch back to landing. The saved state, First or Second,
 * selects the dialogues and popup texts throughout.
 */
namespace Race {
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Serialization;
    using DALRITRO.Utilities;
    using DG.Tweening;
    using WunderCameraExtra;
    using TravelBook;
    using Weather;

    public class NFE_Controller : MonoBehaviour {
        /// <summary>
        /// Seconds passed to RemoveAllTargets when Run clears the camera follower's targets.
        /// </summary>
        const float kFollowerTargetsRemovalDuration = 0.25f;

        [SerializeField] WunderCameraFloaterPreset _floaterPreset;
        /// <summary>
        /// The attribute makes Unity also load values stored under the other serialized name into
        /// this field.
        /// </summary>
        [FormerlySerializedAs("_sergmentGenerator")]
        [SerializeField] PredefinedSegmentGenerator _segmentGenerator;
        [SerializeField] NFE_SpolohController _spoloh;
        [SerializeField] Transform _centerPoint;
        [SerializeField] Transform _chuWalkLeftBorder;
        /// <summary>
        /// Optional; when assigned, its value is added to Chu's x to place the walk's left border
        /// in UnlockChuWalk.
        /// </summary>
        [SerializeField] FloatVariable _chuWalkLeftBorderStartOffset;
        /// <summary>
        /// Chu walks to this point's x on entering the zoom modifier, and the popup waits for the
        /// arrival.
        /// </summary>
        [SerializeField] Transform _chuDeerPoint;
        /// <summary>
        /// Target x for Chu's walk after the popup is declined.
        /// </summary>
        [SerializeField] Transform _chuDeerClosePoint;
        /// <summary>
        /// Its onEnter event starts the deer approach; subscribed in Run and removed in OnDestroy.
        /// </summary>
        [SerializeField] ZoomModifier _zoomModifier;
        [SerializeField] Transform _deerSpeechBubble;
        [SerializeField] Speaker _deerSpeaker;
        [SerializeField] NFE_Deer _deer;
        [SerializeField] SpriteRenderer _deerAmbience;
        [SerializeField] Transform _uiTransform;

        /// <summary>
        /// Follower smoothing applied once Chu's camera target is removed on zoom entry.
        /// </summary>
        [SerializeField] Vector2 _cameraDeerPointSmooth = Vector2.one;

        [Header("Artifact")]
        [SerializeField] ArtifactPresentationController _artifactPresentationPrefab;

        [Header("Dialogues")]
        [SerializeField] Dialogue _dialogueEncounter0;
        [SerializeField] Dialogue _dialogueEncounter1;
        [SerializeField] Dialogue _dialogueBroWalkAway0;
        [SerializeField] Dialogue _dialogueBroWalkAway1;
        [SerializeField] Dialogue _dialogueDeerConversation;

        [Header("Popup")]
        [SerializeField] NFE_ChoicePopup _popup;
        [SerializeField] ChoisePopupContainer _firstEncounterContainer;
        [SerializeField] ChoisePopupContainer _secondEncounterContainer;

        [Header("Audio")]
        [SerializeField] AudioSource _audio;

        [Header("Etc")]
        [SerializeField] float _hideablesOffset = 2.5f;
        /// <summary>
        /// Distance past the event moment at which this object is placed on the surface.
        /// </summary>
        [SerializeField] float _subsceneOffset = 3.5f;

        [Header("Timings")]
        [SerializeField] float _ambienceFadeDuration = 3.0f;
        /// <summary>
        /// Delays in seconds, each waited with WaitForSeconds after the previous step of the zoom,
        /// accept or decline coroutine, so along one path they add up.
        /// </summary>
        [SerializeField] float _deerLookDelay = 2.5f;
        [SerializeField] float _popupOpenDelay = 4.0f;
        [SerializeField] float _failDeerRunAwayDelay = 1.0f;
        [SerializeField] float _failPopupOpenDelay = 4.5f;
        [SerializeField] float _failSceneSwitchDelay = 2.0f;
        [SerializeField] float _successDeerComeDelay = 1.0f;
        [SerializeField] float _successDialogueDelay = 4.2f;
        [SerializeField] float _audioFadeInDelay = 2.0f;
        [SerializeField] float _audioFadeInDuration = 4.0f;
        [SerializeField] float _audioFadeOutDuration = 2.0f;

        Transform _transform;

        NFE_Trigger _trigger;

        NFR_Manager _manager;
        InputZoneManager _zoneManager;

        WorldBuilder _worldBuilder;

        WunderCamera _camera;
        WunderCameraFollower _cameraFollower;

        ChuDriverController _chuDriver;
        BroWalkAwayController _broWalkAwayController;
        RaceDialoguePlayer _dialoguePlayer;

        BaseFollowerTarget _chuFollowerTarget;        
        ChuDriveAnimationController _chuAnimationController;
        ChuWalkManager _chuWalk;

        WunderCameraParallaxLayer[] _parallaxLayers;

        ArtifactPresentationController _artifactPresentation;

        /// <summary>
        /// A copy of the saved state taken in Init. Because the switches compare it with constant
        /// labels, later writes to the save do not change it, and all choices keep following the
        /// encounter that started.
        /// </summary>
        NFE_Helper.State _state;

        /// <summary>
        /// Set by the WalkTo callback; the zoom coroutine polls it each frame before opening the
        /// popup.
        /// </summary>
        bool _isChuNearDeer;

        /// <summary>
        /// Removes the menu button handler and both event subscriptions, so the persistent menu and
        /// the driver components stop calling into this destroyed object.
        /// </summary>
        void OnDestroy() {
            DeinitLeaveChallengeButton();

            UnsubscribeChuAnimationController();
            UnsubscribeZoomModifier();
        }

        /// <summary>
        /// Called by NFE_Trigger right after instantiation while the object is inactive. _state
        /// must be read before InitInternal, because InitPopup switches on it. The deer ambience
        /// starts at alpha 0 so that FadeAmbience can later fade it in.
        /// </summary>
        public void Init(NFE_Trigger trigger, BaseVehicleController vehicle) {
            _manager = UnitySemiSingleton<BaseRaceManager>.I as NFR_Manager;
            _worldBuilder = _manager.worldBuilder;
            _zoneManager = _manager.zoneManager;
            _camera = _manager.camera;
            _cameraFollower = _camera.follower;
            _transform = transform;
            _trigger = trigger;

            _chuDriver = vehicle.chuDriver;
            _broWalkAwayController = vehicle.broDriver.walkAwayController;

            _chuAnimationController = _chuDriver.animationController;
            _chuWalk = _chuDriver.walk;

            _spoloh.Init(vehicle);

            DALRITRO.Utilities.ColorUtility.SetAlpha(_deerAmbience, 0.0f);
            // An unmatched state, such as Finished, leaves every state switch below without
            // effect.
            _state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state;

            CaptureParallaxLayers();
            InitInternal();
        }
        /// <summary>
        /// Runs at the crash. It stops the obstacle, powerup and mushroom generators, hides or
        /// cancels the existing items beyond the moment, and swaps the leave-race button for the
        /// leave-challenge button.
        /// </summary>
        public void PrepareGameplay(float moment) {
            PrepareObstacles(moment);
            PreparePowerups(moment);
            PrepareMushrooms(moment);
            InitLeaveChallengeButton();
            DeinitLeaveRaceButton();
        }
        /// <summary>
        /// Builds the event area from the moment: the surface segments, this object's position and
        /// activation, the hidden environment, the deer speaker and the parallax layers.
        /// </summary>
        public void PrepareEvent(float moment) {
            PrepareSurface(moment);
            PrepareSubscene(moment);
            PrepareEnvironment(moment);
            PrepareDialoguePlayer();
            PrepareParallaxLayers();
        }
        /// <summary>
        /// Subscribing to the animation controller comes before Standup, so the end-of-standup
        /// event reaches RunWalkController.
        /// </summary>
        public void Run() {
            PrepareCamera();
            SubscribeChuAnimationController();
            SubscribeZoomModifier();
            AudioSourceUtility.FadeInToSourceVolume(_audio, _audioFadeInDuration, _audioFadeInDelay);
            _chuDriver.Standup();
            _spoloh.Appear();
        }
        /// <summary>
        /// Moves the deer speech bubble and the UI under the manager's roots. The artifact
        /// presentation is created as the last sibling, so Unity UI draws it above the others. The
        /// popup's input zone is registered here, so that later the zone can be opened by
        /// ZoneName.ChoicePopup.
        /// </summary>
        void InitInternal() {
            var speechBubbleRoot = _manager.speechBubbleRoot;
            _deerSpeechBubble.SetParent(speechBubbleRoot, false);
            _deerSpeechBubble.localScale = Vector3.one;
            _deerSpeechBubble.gameObject.SetActive(true);

            var levelUpRoot = _manager.rootCanvasGroup.transform;
            _artifactPresentation = Instantiate(_artifactPresentationPrefab);
            var _artifactPresentationTransform = _artifactPresentation.transform as RectTransform;
            _artifactPresentationTransform.SetParent(levelUpRoot, false);
            _artifactPresentationTransform.SetAsLastSibling();
            _artifactPresentation.Init(ArtName.Bell, _camera.transform, _camera.slave.camera);

            _uiTransform.SetParent(levelUpRoot, false);
            _zoneManager.AddZone(_popup.inputZone);
            InitPopup();
        }
        void SetupCamera() {
            // The returned target is kept so OnEnterZoomModifier can remove it alone.
            _chuFollowerTarget = _cameraFollower.AddTarget(_chuDriver.transform);
        }
        void RunWalkController() {
            // Unsubscribing first makes this handler run only once, even if Chu stands up again.
            UnsubscribeChuAnimationController();
            SetupCamera();
            StartCoroutine(UnlockWalkCoroutine());
        }
        /// <summary>
        /// Waits for the brother's walk-away and any current dialogue to finish, then plays Chu's
        /// line and frees the walk in the same frame. In other states no walk-away is started
        /// before the waits.
        /// </summary>
        IEnumerator UnlockWalkCoroutine() {
            switch (_state) {
                case NFE_Helper.State.First: _broWalkAwayController.Run(_dialogueBroWalkAway0); break;
                case NFE_Helper.State.Second: _broWalkAwayController.Run(_dialogueBroWalkAway1); break;
            }
            yield return _broWalkAwayController.wait;
            yield return _dialoguePlayer.wait;
            PlayChuDialogue();
            UnlockChuWalk();
        }
        /// <summary>
        /// Places the walk's left border at Chu's current position, shifted by the optional offset.
        /// For example, with Chu at x 10 and an offset of 2 the border sits at x 12.
        /// </summary>
        void UnlockChuWalk() {
            var position = _chuDriver.transform.position;
            if (_chuWalkLeftBorderStartOffset) position.x += _chuWalkLeftBorderStartOffset;
            _chuWalkLeftBorder.position = position;

            _chuWalk.leftBorder = _chuWalkLeftBorder;
            _chuWalk.Unlock();
        }
        void PlayChuDialogue() {
            switch (_state) {
                case NFE_Helper.State.First:
                    _dialoguePlayer.Play(_dialogueEncounter0);
                    break;
                case NFE_Helper.State.Second:
                    _dialoguePlayer.Play(_dialogueEncounter1);
                    break;
            }
        }
        /// <summary>
        /// In other states the popup is not initialized.
        /// </summary>
        void InitPopup() {
            switch (_state) {
                case NFE_Helper.State.First:
                    _popup.Init(_firstEncounterContainer);
                    break;
                case NFE_Helper.State.Second:
                    _popup.Init(_secondEncounterContainer);
                    break;
            }
        }
        /// <summary>
        /// Reuses the choice popup to show the current encounter's decline message. It opens
        /// without the accept and decline callbacks used by the zoom coroutine.
        /// </summary>
        void OpenFailPopup() {
            switch (_state) {
                case NFE_Helper.State.First:
                    _popup.message.Refresh(_firstEncounterContainer.messageDecline);
                    break;
                case NFE_Helper.State.Second:
                    _popup.message.Refresh(_secondEncounterContainer.messageDecline);
                    break;
            }
            _popup.buttonState = false;
            _popup.Open();
        }

        /// <summary>
        /// Applies the predefined segment three times starting at the moment. Between applications
        /// x moves on by the segment length minus 0.001, so consecutive segments overlap slightly:
        /// with a length of 20 each one begins 19.999 after where the previous was sampled. The
        /// surface is then rebuilt from the moment.
        /// </summary>
        Vector2 PrepareSurface(float moment) {
            var sample = new Vector2(moment, 0.0f);
            var surfaceGenerator = _worldBuilder.surfaceGenerator;
            var pathGenerator = _worldBuilder.surfacePathGenerator;
            var length = _segmentGenerator.length;
            for (var i = 0; i < 3; i++) {
                pathGenerator.SampleOnce(ref sample);
                pathGenerator.Apply(_segmentGenerator, sample);
                sample.x += length - 0.001f;
            }
            surfaceGenerator.Rebuild(moment);
            return sample;
        }
        void PrepareCamera() {
            var floater = _camera.floater;
            // The floater is optional; without one only the follower targets are cleared.
            if (floater) {
                floater.ApplyPreset(_floaterPreset);
                floater.Run(1.0f);
            }

            _cameraFollower.RemoveAllTargets(kFollowerTargetsRemovalDuration);
        }
        /// <summary>
        /// Samples the surface at the moment plus _subsceneOffset and puts this object there. The
        /// object then becomes active for the first time since Spawn.
        /// </summary>
        void PrepareSubscene(float moment) {
            var sample = new Vector2(moment + _subsceneOffset, 0.0f);
            _worldBuilder.surfacePathGenerator.SampleDeep(ref sample);
            _transform.position = sample;
            gameObject.SetActive(true);
        }
        void PrepareEnvironment(float moment) {
            // Hides hideable environment items lying beyond the moment plus _hideablesOffset.
            HideableHelper<IHideableEnvironmentItem>.Hide(moment + _hideablesOffset);
            _manager.HideEnvironment();
        }
        void PrepareMushrooms(float moment) {
            var generator = _worldBuilder.mushroomGenerator;
            generator.HideUsualMushroomsAfter(moment);
            generator.HideRainyMushroomsAfter(moment);
            generator.enabled = false;
        }
        void PreparePowerups(float moment) {
            _worldBuilder.powerupGenerator.enabled = false;
            BasePowerup.HideAllAfter(moment);
        }
        void PrepareObstacles(float moment) {
            _worldBuilder.obstacleGenerator.enabled = false;
            BaseObstacle.CancelAllAfter(moment);
        }
        /// <summary>
        /// Registers the captured layers with the manager's camera parallax and changes its
        /// factors. Min is (1, 1), step is (1, 0.1) and the range runs from (1, 0.05) to (1, 1).
        /// Then each layer is shifted.
        /// </summary>
        void PrepareParallaxLayers() {
            var parallax = _manager.cameraParallax;
            for (int i = 0, count = _parallaxLayers.Length; i < count; i++) {
                parallax.Add(_parallaxLayers[i]);
            }
            var min = new Vector2(1.0f, 1.0f);
            var step = new Vector2(1.0f, 0.1f);
            var range = new Vector2Range(new Vector2(1.0f, 0.05f), Vector2.one);
            _manager.cameraParallax.ModifyFactors(in min, in step, in range);
            AdaptParallaxLayers();
        }
        /// <summary>
        /// Moves each layer along x by the offset that the layer reports for the center point's x.
        /// </summary>
        void AdaptParallaxLayers() {
            var offset = _centerPoint.position.x;
            for (int i = 0, count = _parallaxLayers.Length; i < count; i++) {
                var layer = _parallaxLayers[i];
                var layerTransform = layer.transform;
                var parallaxOffsetX = layer.GetParallaxOffsetX(offset);
                var position = layerTransform.position;
                position.x += parallaxOffsetX;
                layerTransform.position = position;
            }
        }
        /// <summary>
        /// _dialoguePlayer stays unset until this runs in PrepareEvent, which comes before Run and
        /// therefore before any coroutine that waits on it.
        /// </summary>
        void PrepareDialoguePlayer() {
            _dialoguePlayer = _manager.dialoguePlayer;
            _dialoguePlayer.AddSpeaker(_deerSpeaker);
        }
        /// <summary>
        /// The handler is removed in DeinitLeaveChallengeButton. That runs on accept, on decline
        /// and in OnDestroy; removing the handler a second time has no effect.
        /// </summary>
        void InitLeaveChallengeButton() {
            var button = UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.leaveChallengeButton;
            button.state = true;
            button.onLeave += OnLeaveChallenge;
        }
        void DeinitLeaveChallengeButton() {
            // Skips the menu once its singleton has been destroyed, as can happen during teardown.
            if (!UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect>.isDestroyed) {
                var button = UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.leaveChallengeButton;
                button.state = false;
                button.onLeave -= OnLeaveChallenge;
            }
        }
        void DeinitLeaveRaceButton() {
            if (!UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect>.isDestroyed) {
                UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect, MasterMenu.ResourceAspect>.I.leaveRaceButton.state = false;
            }
        }
        /// <summary>
        /// Moves the saved state on by one step: First becomes Second and Second becomes Finished.
        /// Other states are left as they are.
        /// </summary>
        void UpdatePersistentState() {
            switch (_state) {
                case NFE_Helper.State.First:
                    UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state = NFE_Helper.State.Second;
                    break;
                case NFE_Helper.State.Second:
                    UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state = NFE_Helper.State.Finished;
                    break;
            }
        }
        /// <summary>
        /// Leaving counts as passing this encounter: the save moves on one step and the scene
        /// switches back without an eclipse.
        /// </summary>
        void OnLeaveChallenge() {
            UpdatePersistentState();
            SwitchToLanding(false);
        }
        void OnChuNearDeer() {
            _isChuNearDeer = true;
            _chuDriver.LookStand();
        }

        /// <summary>
        /// Locks player walking and walks Chu to the deer point, with OnChuNearDeer as the arrival
        /// callback. The camera stops following Chu and switches to the deer-point smoothing, and
        /// the ambiences cross-fade.
        /// </summary>
        void OnEnterZoomModifier(WunderCamera camera) {
            _chuWalk.Lock();
            _chuWalk.WalkTo(_chuDeerPoint.position.x, OnChuNearDeer);
            _spoloh.Disappear();

            _cameraFollower.RemoveTarget(_chuFollowerTarget);
            _cameraFollower.smooth = _cameraDeerPointSmooth;
            FadeAmbience();

            StartCoroutine(OnEnterZoomModifierCoroutine());
        }
        /// <summary>
        /// With the default timings, the deer looks after 2.5 s and the popup opens no earlier than
        /// 6.5 s after entry. It opens later if Chu has not yet reached the deer.
        /// </summary>
        IEnumerator OnEnterZoomModifierCoroutine() {
            yield return new WaitForSeconds(_deerLookDelay);
            _deer.Look();

            yield return new WaitForSeconds(_popupOpenDelay);
            
            while (!_isChuNearDeer) {
                yield return null;
            }

            _zoneManager.OpenZone(ZoneName.ChoicePopup);
            _popup.Open(
                () => StartCoroutine(OnPopupAccept()),
                () => StartCoroutine(OnPopupDecline()));
        }
        /// <summary>
        /// Accepting sets the save straight to Finished in either encounter. After the deer comes
        /// and the conversation ends plus 0.5 s, it eases the aurora, fades the audio, frees the
        /// camera and plays the artifact presentation. Only then does it switch to landing without
        /// an eclipse.
        /// </summary>
        IEnumerator OnPopupAccept() {
            DeinitLeaveChallengeButton();
            UnlockTravelBookPhoto();

            UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state = NFE_Helper.State.Finished;
            _popup.Close();
            _chuDriver.AffraidStand();

            yield return new WaitForSeconds(_successDeerComeDelay);
            _deer.Come();

            yield return new WaitForSeconds(_successDialogueDelay);
            StopSnowIfRequired();
            _dialoguePlayer.Play(_dialogueDeerConversation);
            yield return _dialoguePlayer.wait;
            yield return new WaitForSeconds(0.5f);

            UnpinAuroraWeatherIfRequired();
            AudioSourceUtility.FadeOut(_audio, _audioFadeOutDuration);
            _cameraFollower.RemoveAllTargets();
 
            _artifactPresentation.Run();
            yield return _artifactPresentation.wait;

            SwitchToLanding(false);
        }
        /// <summary>
        /// Declining advances the save by one step and walks Chu to the close point. With the
        /// default timings the deer runs 1 s later, the decline message appears 4.5 s after that,
        /// and 2 s later the scene switches with an eclipse.
        /// </summary>
        IEnumerator OnPopupDecline() {
            DeinitLeaveChallengeButton();
            UnlockTravelBookPhoto();
            UpdatePersistentState();

            _popup.Close();
            (_chuWalk as RaceWalkManager).WalkTo(_chuDeerClosePoint.position.x);

            yield return new WaitForSeconds(_failDeerRunAwayDelay);
            _deer.RunAway();

            yield return new WaitForSeconds(_failPopupOpenDelay);
            OpenFailPopup();

            yield return new WaitForSeconds(_failSceneSwitchDelay);
            SwitchToLanding(true);
        }
        /// <summary>
        /// Cross-fades over the same duration: the trigger's ambience goes to 0 and the deer
        /// ambience to 1.
        /// </summary>
        void FadeAmbience() {
            _trigger.ambience.DOFade(0.0f, _ambienceFadeDuration);
            _deerAmbience.DOFade(1.0f, _ambienceFadeDuration);
        }
        void StopSnowIfRequired() {
            // The cast yields null when no Snow weather is returned, so End is called only on an
            // existing snow.
            var snow = _manager.weatherController.Get(WeatherType.Snow) as Snow;
            if (null != snow) snow.End();
        }
        void UnpinAuroraWeatherIfRequired() {
            var aurora = _manager.weatherController.Get(WeatherType.Aurora) as Aurora;
            if (null != aurora) {
                // The factor is read, its y set to 0.75 and assigned back, so the property's
                // setter receives the change.
                var factor = aurora.parallaxLayerFactor;
                factor.y = 0.75f;
                aurora.parallaxLayerFactor = factor;
            }
        }
        void SwitchToLanding(bool withEclipse) {
            var switcher = _manager.switcher;
            // Re-enables the switcher that NFE_Trigger disabled at the crash, before switching to
            // the current destination.
            switcher.enabled = true;
            switcher.Switch(RaceSceneSwitcher.Destination.Current, withEclipse);
        }
        void UnlockTravelBookPhoto() {
            UnityAutoSingleton<TravelBookManager, UnityAutoSingleton.ImmortalAspect, TravelBookManager.ResourceAspect>.I.UnlockPhoto(ContentName.NF_Photo_Event);
        }
        void CaptureParallaxLayers() {
            // Passing true includes inactive children, which is needed because the object is still
            // inactive when Init runs.
            _parallaxLayers = GetComponentsInChildren<WunderCameraParallaxLayer>(true);
        }
        void SubscribeChuAnimationController() {
            _chuAnimationController.onEndStandup += RunWalkController;
        }
        void UnsubscribeChuAnimationController() {
            _chuAnimationController.onEndStandup -= RunWalkController;
        }
        void SubscribeZoomModifier() {
            _zoomModifier.onEnter += OnEnterZoomModifier;
        }
        void UnsubscribeZoomModifier() {
            _zoomModifier.onEnter -= OnEnterZoomModifier;
        }
    }
}
