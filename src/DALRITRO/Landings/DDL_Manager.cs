/*
 * Runs one desert landing as a state machine whose current state is kept in the landing's save
 * data. InitLanding picks up the save data, updates a per-session outfit counter, then
 * CaptureSceneState may overwrite the saved state by a fixed priority. After that the dialogue
 * events are bound, and SetSceneState calls the one handler that sets up characters, car, repair
 * box and zones for that state. Scripted sequences lock zones and chain one-shot event handlers.
 * Each dialogue-end callback writes the next state into the save data and unlocks zones one frame
 * later. Unsubscribe detaches every handler that might still be attached.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using DALRITRO.Utilities.DependentSingleton;
using UnityEngine;
using UnityEngine.Events;

namespace DALRITRO.Landings {
    /// <summary>
    /// Serializable wrapper that lets the scene state be stored in save data through the generic
    /// StableEnum base.
    /// </summary>
    [System.Serializable]
    public class DDL_SceneStateStableEnum : StableEnum<DDL_SceneState> {
        /// <summary>
        /// Builds a new wrapper around the enum value, which is what lets lines such as
        /// `_sceneSave.sceneState = DDL_SceneState.CarRestore` assign a bare enum.
        /// </summary>
        public static implicit operator DDL_SceneStateStableEnum(DDL_SceneState value) {
            return new DDL_SceneStateStableEnum() {
                _value = value
            };
        }
    }

    public class DDL_Manager : LND_Manager<DDL_Manager> {
        [Header("DDL")]
        [SerializeField] private DDL_ChuManager _chu;
        [SerializeField] private DDL_Raimond _raimond;
        [SerializeField] private DDL_Chameleon _chameleon;
        [SerializeField] private DDL_Spoloh _spoloh;
        [SerializeField] private DDL_CarSpirit _carSpirit;
        [SerializeField] private DDL_CarRestoreKit _kit;
        [SerializeField] private DDL_Tomb _tomb;
        [SerializeField] private EclipsePreset _tombEclipsePreset;
        [SerializeField] private LND_Callboard _callboard;
        [SerializeField] private LND_BaseRepairBox _repairBox;
        [SerializeField] private DDL_WorldRouteHelper _routeHelper;
        [SerializeField] private DDL_DialogueServerHelper _dialogueHelper;
        [SerializeField] private DDL_DialogueEventContainer _eventContainer;
        [SerializeField] private DDL_AudioHelper _audioHelper;

        /// <summary>
        /// Landing entries taken from the save slot's persistent and session biome data by
        /// CaptureSaveData. They must be set before any state check reads them.
        /// </summary>
        private SlotBiomeData.PersistentBiomeData.DD.Landing _sceneSave;
        private SlotBiomeData.SessionBiomeData.DD.Landing _sessionSceneSave;

        /// <summary>
        /// The order matters. CaptureSaveData comes first because every check below reads
        /// _sceneSave. CheckOutfitForChameleonUnlock must run before CaptureSceneState because
        /// IsReadyForChameleonUnlock reads the outfit count it updates. Dialogue events are bound
        /// before SetSceneState so that handlers which start dialogue find their callbacks in
        /// place.
        /// </summary>
        protected override void InitLanding() {
            base.InitLanding();

            CaptureSaveData();
            _chu.Init();
            _tomb.Init();
            _routeHelper.SetAll();
            CheckOutfitForChameleonUnlock();
            CaptureSceneState();
            _bro.Init();
            InitDiaglogues();
            SetSceneState();
        }

        void CaptureSaveData() {
            _sceneSave = _saveSlot.persistentBiomeData.dd.landing;
            _sessionSceneSave = _saveSlot.sessionBiomeData.dd.landing;
        }

        /// <summary>
        /// Routes named events from the dialogue player either to the manager's end-of-dialogue
        /// handlers or straight to component methods, such as zone locking, the car horn and
        /// Spoloh's move to the tomb.
        /// </summary>
        protected override void InitDiaglogues() {
            base.InitDiaglogues();

            var player = _dialogueManager.player;

            _eventContainer.Bind(player, DDL_EventName.ArrivalEnd, OnArrivalDialogueEnd);
            _eventContainer.Bind(player, DDL_EventName.ChuTurnToLeftAndTalk, OnChuTurnToInterlocutorAndTalk);
            _eventContainer.Bind(player, DDL_EventName.ChuTurnToLeft, OnChuTurnToInterlocutor);
            _eventContainer.Bind(player, DDL_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(player, DDL_EventName.LockScene, _zoneManager.LockZones);
            _eventContainer.Bind(player, DDL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
            _eventContainer.Bind(player, DDL_EventName.ChameleonMeetEnd, OnChameleonMeetDialogueEnd);
            _eventContainer.Bind(player, DDL_EventName.ChameleonUnlockEnd, OnChameleonUnlockDialogueEnd);
            _eventContainer.Bind(player, DDL_EventName.CarHorn, _car.Horn);
            _eventContainer.Bind(player, DDL_EventName.SpolohMoveToTomb, _spoloh.MoveToTomb);
            _eventContainer.Bind(player, DDL_EventName.TombEnd, OnTombEnd);
            _eventContainer.Bind(player, DDL_EventName.ChuWalkToSpoloh, _chu.WalkToSpoloh);
            _eventContainer.Bind(player, DDL_EventName.ShowTombBacklight, OnShowTombBacklight);
            _eventContainer.Bind(player, DDL_EventName.ChuForceIdle, _chu.Idle);
            _eventContainer.Bind(player, DDL_EventName.CarRestoreInitEnd, OnCarRestoreInitEnd);
            _eventContainer.Bind(player, DDL_EventName.CarRestoreRepeatEnd, OnCarRestoreRepeatEnd);
            _eventContainer.Bind(player, DDL_EventName.CarRestoreCompleteEnd, OnCarRestoreCompleteEnd);
        }

        #region Capture Scene State

        /// <summary>
        /// Returns false once the boss quest is selected and the boss dialogue is complete.
        /// Otherwise it is true only when all three of CactusJuice, Rain and Battery are completed.
        /// For example, with the boss quest not selected and all three done, it returns true.
        /// </summary>
        protected override bool IsReadyForBeforeBossDialogue(bool isDialogueComplete) {
            var bossQuestSelected = _questManager.isBossQuestSelected;
            var bossDialogueComplete = _sceneSave.bossDialogueComplete;

            if (bossQuestSelected && bossDialogueComplete) {
                return false;
            }

            return _questManager.IsQuestCompleted(QuestName.DD_CactusJuice) &&
                   _questManager.IsQuestCompleted(QuestName.DD_Rain) &&
                   _questManager.IsQuestCompleted(QuestName.DD_Battery);
        }

        /// <summary>
        /// The car restore is due while the save says the car is not restored and the current car
        /// is anything but Ghost.
        /// </summary>
        private bool IsReadyForCarRestore() {
            var carRestored = _sceneSave.carRestored;
            var properCar = CarName.Ghost != _carName;
            return !carRestored && properCar;
        }

        /// <summary>
        /// The chameleon can only be unlocked after the meet stage. Arrival, the car restore
        /// stages and Boss are excluded.
        /// </summary>
        private bool IsProperSceneStateForChameleonUnlock() {
            var state = _sceneSave.sceneState.value;

            // Every other value, including Usual, ChameleonMeet, ChameleonUnlock, Tomb and
            // BeforeBoss, falls through to true.
            if (DDL_SceneState.Arrival == state
            || DDL_SceneState.AfterCarRestore == state
            || DDL_SceneState.CarRestore == state
            || DDL_SceneState.BeforeCarRestore == state
            || DDL_SceneState.Boss == state) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts outfit changes between shop visits. Nothing changes when the chameleon is already
        /// available or the state is excluded. prevOutfit is the skin currently in the save slot,
        /// and currOutfit is the one recorded on the last pass. Example: arriving from a race with
        /// skin A sets the count to 0 and records A. Returning from the shop in B gives a count of
        /// 1 and records B. Returning in C gives 2, which makes the unlock ready. Returning from
        /// the shop in the same skin leaves the count unchanged.
        /// </summary>
        private void CheckOutfitForChameleonUnlock() {
            if (_petManager.IsAvailable(PetName.Сhameleon)) {
                return;
            }

            if (!IsProperSceneStateForChameleonUnlock()) {
                return;
            }

            var prevOutfit = _saveSlot.chuSkinName;
            var currOutfit = _sessionSceneSave.lastOutfit;

            // The current skin is recorded before the comparison below, so that the next visit
            // compares against this one.
            _sessionSceneSave.lastOutfit = prevOutfit;

            switch (_prevSceneType) {
            case SceneType.Shop:
                if (prevOutfit != currOutfit) {
                    _sessionSceneSave.outfitCount++;
                }
                break;
            default:
                // start or race
                _sessionSceneSave.outfitCount = 0;
                break;
            }
        }

        /// <summary>
        /// Uses the same two guards as CheckOutfitForChameleonUnlock, then requires at least two
        /// counted outfit changes.
        /// </summary>
        private bool IsReadyForChameleonUnlock() {
            if (_petManager.IsAvailable(PetName.Сhameleon)) {
                return false;
            }

            if (!IsProperSceneStateForChameleonUnlock()) {
                return false;
            }

            return _sessionSceneSave.outfitCount >= 2;
        }

        private bool IsReadyForTomb() {
            // At least two completed main quests make the tomb due, unless the desert challenge is
            // already complete.
            var readyForTomb = _questManager.completedMainQuestCount >= 2;
            var tombComplete = _saveSlot.persistentBiomeData.dd.challenge.isComplete;
            return readyForTomb && !tombComplete;
        }

        /// <summary>
        /// A chameleon that is already available is hidden in the scene. Otherwise it is placed at
        /// its default spot or at its last or a random one, depending on defaultState.
        /// </summary>
        private void SetChameleonState(bool defaultState = false) {
            if (_petManager.IsAvailable(PetName.Сhameleon)) {
                _chameleon.Disable();
                return;
            }

            if (defaultState) {
                _chameleon.InitDefault();
                return;
            }

            _chameleon.InitLastOrRandom();
        }

        /// <summary>
        /// The first matching check wins and overwrites the saved state, in this order: car
        /// restore, chameleon unlock, tomb, before-boss. A pending car restore therefore replaces
        /// any saved state, and a due tomb takes precedence over the before-boss dialogue.
        /// </summary>
        private void CaptureSceneState() {
            if (IsReadyForCarRestore()) {
                _sceneSave.sceneState = DDL_SceneState.CarRestore;
                return;
            }
            if (IsReadyForChameleonUnlock()) {
                _sceneSave.sceneState = DDL_SceneState.ChameleonUnlock;
                return;
            }
            if (IsReadyForTomb()) {
                _sceneSave.sceneState = DDL_SceneState.Tomb;
                return;
            }
            if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete)) {
                _sceneSave.sceneState = DDL_SceneState.BeforeBoss;
                return;
            }
            // When none of the checks above match and the base check returns false, the saved
            // state is kept as it is.
            if (!CanSceneStateBeChangedAfterPrevScene()) {
                return;
            }

            // AfterCarRestore is the only state advanced here. It turns into ChameleonMeet on a
            // later entry into the landing.
            switch (_sceneSave.sceneState.value) {
            case DDL_SceneState.AfterCarRestore:
                _sceneSave.sceneState = DDL_SceneState.ChameleonMeet;
                break;
            }
        }

        #region Set Scene State

        private void SetSceneState() {
            // AfterCarRestore has no case of its own, so whenever it is not advanced above it
            // falls through to OnUsual, along with Usual.
            switch (_sceneSave.sceneState.value) {
            case DDL_SceneState.Arrival:
                OnArrival();
                break;
            case DDL_SceneState.BeforeCarRestore:
                OnBeforeCarRestore();
                break;
            case DDL_SceneState.CarRestore:
                OnCarRestore();
                break;
            case DDL_SceneState.ChameleonMeet:
                OnChameleonMeetDialogueStart();
                break;
            case DDL_SceneState.ChameleonUnlock:
                OnChameleonUnlockDialogueStart();
                break;
            case DDL_SceneState.Tomb:
                OnTomb();
                break;
            case DDL_SceneState.BeforeBoss:
                OnBeforeBoss();
                break;
            case DDL_SceneState.Boss:
                OnBoss();
                break;
            default:
                OnUsual();
                break;
            }
        }

        #endregion

        #endregion

        #region SetSceneState handlers
        
        /// <summary>
        /// Opens the zones and places Chu, the car and the repair box by the previous scene. After
        /// DDS or DDE they are idle and in their default states, and only DDS also plays the
        /// door-close sound. After any other scene Chu is pulling the car and the repair box waits.
        /// </summary>
        private void SetDefaultSettings() {
            _zoneManager.UnlockZones();

            switch (_prevSceneName) {
            case SceneName.DDS:
                _chu.Idle();
                _car.Init();
                _repairBox.Init();
                _audioHelper.PlayDoorClose();
                break;
            case SceneName.DDE:
                _chu.Idle();
                _car.Init();
                _repairBox.Init();
                break;
            default:
                _chu.Pull();
                _car.Init(LND_CarState.IsBeingPulled);
                _repairBox.Init(LND_RepairBoxState.Wait);
                break;
            }
        }
        
        private void OnUsual() {
            SetDefaultSettings();
            SetChameleonState();
            _raimond.RandomIdle();
            _dialogueHelper.OnUsual();
        }

        /// <summary>
        /// The missed travel-book photos are prepared before the default layout. They are unlocked
        /// later, in OnBeforeBossDialogueEndCoroutine.
        /// </summary>
        private void OnBeforeBoss() {
            PrepareMissedTravelBookPhotosOnBeforeBoss();
            SetDefaultSettings();
            SetChameleonState();
            _raimond.RandomIdle();
            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd() {
            StartCoroutine(OnBeforeBossDialogueEndCoroutine());
        }

        /// <summary>
        /// Boss is written first. Then the side quest is cleared with null, Promise is completed
        /// and the boss quest selected. Zones unlock one frame later, after the dialogue callback
        /// has returned.
        /// </summary>
        IEnumerator OnBeforeBossDialogueEndCoroutine() {
            _sceneSave.sceneState = DDL_SceneState.Boss;

            _questManager.SelectSideQuest(null);
            _questManager.CompleteQuest(QuestName.DD_Promise);
            _questManager.SelectBossQuest();

            UnlockMissedTravelBookPhotosOnBeforeBoss();

            _dialogueHelper.OnBeforeBossEnd();
            _chu.TurnToRight();

            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnQuestClueDialogueEnd() {
            StartCoroutine(OnQuestClueDialogueEndCoroutine());
        }

        private IEnumerator OnQuestClueDialogueEndCoroutine() {
            _chu.TurnToRight();

            yield return null;

            _zoneManager.UnlockZones();
        }
        
        /// <summary>
        /// In the Boss state Raimond and the chameleon are hidden, and the rest keeps the default
        /// layout.
        /// </summary>
        private void OnBoss() {
            SetDefaultSettings();
            _raimond.Disable();
            _chameleon.Disable();
        }

        /// <summary>
        /// Zones stay locked while Chu walks in. The arrival dialogue starts only from
        /// OnChuArrivalWalkEnd, which is subscribed before Arrive so the walk end cannot be missed.
        /// </summary>
        private void OnArrival() {
            UnlockMissedTravelBookContentsOnArrival();
            _reminder.ResetSkipCount();
            _tamePetManager.DisappearInstantly();
            _zoneManager.LockZones();
            _chu.onArrivalWalkEnd += OnChuArrivalWalkEnd;
            _chu.Arrive();
            _bro.Lock();
            _raimond.Meet();
            _chameleon.InitDefault();
            _carSpirit.MoveToWaitPoint();
            _repairBox.Init(LND_RepairBoxState.Repair);
            _audioHelper.PlayArrival();
        }

        private void OnChuArrivalWalkEnd() {
            // Detaches itself, so the arrival dialogue starts once per subscription.
            _chu.onArrivalWalkEnd -= OnChuArrivalWalkEnd;
            _dialogueHelper.OnArrival();
        }

        private void OnArrivalDialogueEnd() {
            StartCoroutine(OnArrivalDialogueEndCoroutine());
        }

        /// <summary>
        /// Moves the state to BeforeCarRestore before the one-frame wait. Zones, the follow-up
        /// dialogue and the tame pet come back on the next frame.
        /// </summary>
        IEnumerator OnArrivalDialogueEndCoroutine() {
            _sceneSave.sceneState = DDL_SceneState.BeforeCarRestore;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            UnlockNewShopItems();

            yield return null;

            _zoneManager.UnlockZones();
            _dialogueHelper.OnArrivalEnd();
            _tamePetManager.Appear();
        }

        /// <summary>
        /// This is the layout between the arrival and the car restore. The spirit hovers over the
        /// repair box and zones are open.
        /// </summary>
        private void OnBeforeCarRestore() {
            _carSpirit.FlyOverRepairBox();
            _raimond.Idle();
            _chameleon.InitDefault();
            _chu.Idle();
            _repairBox.Init();
            _dialogueHelper.OnArrivalEnd();
            _zoneManager.UnlockZones();
            if (SceneName.DDS == _prevSceneName) {
                _audioHelper.PlayDoorClose();
            }
        }

        /// <summary>
        /// Sets up the restore chain with the car hidden. Touching the repair box sends the spirit
        /// to the kit. The kit then shows the car and finishes, and the car-restore dialogue
        /// follows. Its end events lead to the handlers further below.
        /// </summary>
        private void OnCarRestore() {
            // This is a static event, so it is detached both in OnRepairBoxTriggered and in
            // Unsubscribe.
            LND_BaseRepairBox.onTrigger += OnRepairBoxTriggered;

            _kit.Idle();
            _carSpirit.FlyOverRepairBox();
            _chu.WaitForCarRestore();
            _repairBox.Init();
            _car.Init();
            _car.DisableCar();
            _audioHelper.PlayDoorClose();

            _zoneManager.UnlockZones();
        }

        private void OnRepairBoxTriggered() {
            // Only the first trigger starts the sequence, and zones are locked while it plays.
            LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggered;
            _zoneManager.LockZones();
            _carSpirit.onKitReached += OnCarSpiritReachedKit;
            _carSpirit.MoveToKitPoint();
        }

        private void OnCarSpiritReachedKit() {
            _carSpirit.onKitReached -= OnCarSpiritReachedKit;
            // Both kit events are attached before Restore is called, so neither can fire
            // unobserved.
            _kit.onRestoreComplete += OnRestoreComplete;
            _kit.onCarAppeared += OnCarAppeared;
            _kit.Restore();
            _chu.TurnToRightAndLook();
        }

        private void OnCarAppeared() {
            _kit.onCarAppeared -= OnCarAppeared;
            // The car is re-enabled and set to working when the kit reports that it appeared.
            _car.EnableCar();
            _car.SetState(LND_CarState.IsWorking);
        }

        private void OnRestoreComplete() {
            _kit.onRestoreComplete -= OnRestoreComplete;
            _dialogueHelper.OnCarRestore();
        }

        private void OnCarRestoreInitEnd() {
            StartCoroutine(OnCarRestoreInitEndCoroutine());
        }

        IEnumerator OnCarRestoreInitEndCoroutine() {
            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnCarRestoreRepeatEnd() {
            StartCoroutine(OnCarRestoreRepeatEndCoroutine());
        }

        IEnumerator OnCarRestoreRepeatEndCoroutine() {
            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnCarRestoreCompleteEnd() {
            StartCoroutine(OnCarRestoreCompleteEndCoroutine());
        }

        /// <summary>
        /// Setting carRestored makes IsReadyForCarRestore false from now on. AfterCarRestore is
        /// later advanced to ChameleonMeet by CaptureSceneState.
        /// </summary>
        IEnumerator OnCarRestoreCompleteEndCoroutine() {
            _sceneSave.carRestored = true;
            _sceneSave.sceneState = DDL_SceneState.AfterCarRestore;
            _chu.TurnFromLookToIdle();

            yield return null;

            _zoneManager.UnlockZones();
        }

        /// <summary>
        /// Zones and Bro are locked, the tame pet is hidden and the car is shown broken while the
        /// chameleon meet dialogue plays.
        /// </summary>
        private void OnChameleonMeetDialogueStart() {
            _tamePetManager.DisappearInstantly();
            _zoneManager.LockZones();
            _raimond.Idle();
            _chameleon.InitLastOrRandom();
            _chu.LookToLeft();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _dialogueHelper.OnChameleonMeet();
        }

        private void OnChameleonMeetDialogueEnd() {
            StartCoroutine(OnChameleonMeetDialogueEndCoroutine());
        }

        /// <summary>
        /// The state returns to Usual, and the next frame restores zones, the follow-up dialogue
        /// and the tame pet.
        /// </summary>
        IEnumerator OnChameleonMeetDialogueEndCoroutine() {
            _sceneSave.sceneState = DDL_SceneState.Usual;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();

            yield return null;

            _zoneManager.UnlockZones();
            _dialogueHelper.OnChameleonMeetEnd();
            _tamePetManager.Appear();
        }

        /// <summary>
        /// The chameleon starts on Chu's back, and Chu's speech bubble is moved to make room for
        /// it.
        /// </summary>
        private void OnChameleonUnlockDialogueStart() {
            _tamePetManager.DisappearInstantly();
            _zoneManager.LockZones();
            _raimond.Idle();
            _chameleon.InitOnChuBack();
            _chu.LookToLeft();
            _chu.SetSpeechBubblePositionWhenChameleonOnHead();
            _bro.Lock();
            _car.Init();
            _repairBox.Init(LND_RepairBoxState.Repair);
            _dialogueHelper.OnChameleonUnlock();
        }

        private void OnChameleonUnlockDialogueEnd() {
            StartCoroutine(OnChameleonUnlockDialogueEndCoroutine());
        }

        /// <summary>
        /// After the pet is unlocked, IsAvailable returns true. Later entries then skip the outfit
        /// counter and SetChameleonState hides the scene chameleon. The routes are refreshed with
        /// SetAll after the unlock.
        /// </summary>
        IEnumerator OnChameleonUnlockDialogueEndCoroutine() {
            _sceneSave.sceneState = DDL_SceneState.Usual;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();

            yield return null;

            _petManager.UnlockAndSelect(PetName.Сhameleon);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();
        }

        /// <summary>
        /// The tomb dialogue is passed as Spoloh's arrival callback, so it starts only when Spoloh
        /// reaches the appear point.
        /// </summary>
        private void OnTomb() {
            _tamePetManager.DisappearInstantly();
            _zoneManager.LockZones();
            SetChameleonState(defaultState: true);
            _raimond.Idle();
            _chu.Idle();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _spoloh.MoveToAppearPoint(_dialogueHelper.OnTomb);
        }

        private void OnShowTombBacklight() {
            StartCoroutine(OnShowTombBacklightCoroutine());
        }

        /// <summary>
        /// After one frame this listens for the tomb opening, reopens zones and limits the routes
        /// to the tomb.
        /// </summary>
        private IEnumerator OnShowTombBacklightCoroutine() {
            yield return null;

            _tomb.onTombOpen += OnTombOpen;
            _zoneManager.UnlockZones();
            _routeHelper.SetTombOnly();
        }

        private void OnTombOpen() {
            // Detaches itself, sends Spoloh away and locks zones again.
            _tomb.onTombOpen -= OnTombOpen;
            _spoloh.MoveToDisappearPoint();
            _zoneManager.LockZones();
        }

        private void OnTombEnd() {
            StartCoroutine(OnTombEndCoroutine());
        }

        /// <summary>
        /// Chu walks to the tomb for a fixed 3.5 s. Then zones are disabled, DDE is preloaded,
        /// master volume fades to 0 over 0.6 s and the eclipse fade runs. Only after the eclipse
        /// finishes is the state set back to Usual and DDE loaded.
        /// </summary>
        IEnumerator OnTombEndCoroutine() {
            _chu.WalkToTomb();

            yield return new WaitForSeconds(3.5f);

            _zoneManager.Disable();
            _sceneLoadManager.PreloadSceneAsync(SceneName.DDE);

            GameplayMixerManager.I.server.FadeMasterVolume(0f, 0.6f);

            EclipseHelper.Fade(_eclipse, _tombEclipsePreset);
            yield return _eclipse.wait;

            _sceneSave.sceneState = DDL_SceneState.Usual;
            _sceneLoadManager.LoadScene(SceneName.DDE);
        }
        #endregion
        /// <summary>
        /// Zones are locked and disabled before MoveToRace, so no zone input happens during the
        /// transition.
        /// </summary>
        protected override void StartRace() {
            _zoneManager.LockZones();
            _zoneManager.Disable();
            MoveToRace();
        }

        /// <summary>
        /// Confirming the task reminder opens the callboard instead of racing. Declining starts the
        /// race.
        /// </summary>
        protected override void OnTaskReminderPopupConfirm() {
            _callboard.Open();
        }

        protected override void OnTaskReminderPopupDecline() {
            StartRace();
        }

        /// <summary>
        /// When the car reports it is ready, the base logic either shows the task reminder or
        /// starts the race.
        /// </summary>
        private void OnCarGoodToGo() {
            ShowReminderOrStartRace();
        }

        private void OnChuTurnToInterlocutor() {
            _chu.TurnToInterlocutor(_raimond.transform);
        }

        private void OnChuTurnToInterlocutorAndTalk() {
            _chu.TurnToInterlocutor(_raimond.transform, startTalking: true);
        }

        protected override void Subscribe() {
            base.Subscribe();
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        /// <summary>
        /// Covers every handler that a sequence left midway could still hold. Removing a delegate
        /// that is not attached does nothing, and the null checks skip serialized references that
        /// are unset or already destroyed.
        /// </summary>
        protected override void Unsubscribe() {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggered;

            if (null != _chu) { _chu.onArrivalWalkEnd -= OnChuArrivalWalkEnd; }
            if (null != _tomb) { _tomb.onTombOpen -= OnTombOpen; }
            if (null != _carSpirit) { _carSpirit.onKitReached -= OnCarSpiritReachedKit; }
            if (null != _kit) {
                _kit.onCarAppeared -= OnCarAppeared;
                _kit.onRestoreComplete -= OnRestoreComplete;
            }
        }
    }
}
