/*
 * Drives the ST Landing scene. At init it reads the persistent landing save, may promote the saved
 * scene state to FoxUnlock or BeforeBoss, and binds dialogue events. It then sets up characters,
 * car, repair box and zones for that state. Each state has a setup method, and the dialogue-end
 * handlers write the next state (Usual or Boss) back to the save, so a reload resumes from there.
 * The arrival-pull and car-broken handlers are subscribed only by the state that needs them and
 * are removed in Unsubscribe. When the car is good to go, the scene leads to a task reminder or
 * the race.
 */
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings {

    public class STL_Manager : LND_Manager<STL_Manager> {

        [Header("STL")]
        [SerializeField]
        private Vector2 _foxUnlockCameraShift = new Vector2(0f, -0.12f);
        [SerializeField]
        private STL_ChuManager _chu;
        [SerializeField]
        private STL_BanjoBandManager _banjoBand;
        [SerializeField]
        private STL_PolarBear _polarBear;
        [SerializeField]
        private STL_Fox _fox;
        [SerializeField]
        private LND_Callboard _callboard;
        [SerializeField]
        private LND_BaseRepairBox _repairBox;
        [SerializeField]
        private STL_WorldRouteHelper _routeHelper;
        [SerializeField]
        private STL_DialogueEventContainer _eventContainer;
        [SerializeField]
        private STL_DialogueServerHelper _dialogueHelper;
        [SerializeField]
        private Transform _wunderCameraRootTransform;
        [SerializeField]
        private STL_ChoicePopup _choicePopup;
        [SerializeField]
        private STL_Walkman _walkman;
        [SerializeField]
        private STL_AudioHelper _audioHelper;

        /// <summary>
        /// Persistent ST Landing save; what is written to sceneState here decides which setup runs
        /// on the next InitLanding.
        /// </summary>
        private SlotBiomeData.PersistentBiomeData.ST.Landing _sceneSave;

        protected override void InitLanding() {
            base.InitLanding();
            // Order matters: the save must be captured before CaptureSceneState reads it, and
            // events must be bound before SetSceneState runs the state's setup and hands off to
            // the dialogue helper.
            CaptureSaveData();
            _chu.Init();
            _routeHelper.SetAll();
            CaptureSceneState();
            _bro.Init();
            InitDiaglogues();
            SetSceneState();
        }

        private void CaptureSaveData() {
            _sceneSave = _saveSlot.persistentBiomeData.st.landing;
        }

        protected override void InitDiaglogues() {
            base.InitDiaglogues();
            LND_DialoguePlayer player = _dialogueManager.player;
            // Each binding calls the given handler when the dialogue player reaches that event;
            // the End events carry the scene-state transitions below.
            _eventContainer.Bind(player, STL_EventName.ArrivalEnd, OnArrivalDialogueEnd);
            _eventContainer.Bind(player, STL_EventName.FoxUnlockNoEnd, OnFoxUnlockNoDialogueEnd);
            _eventContainer.Bind(player, STL_EventName.FoxUnlockYesEnd, OnFoxUnlockYesDialogueEnd);
            _eventContainer.Bind(player, STL_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(player, STL_EventName.PlayCricketSound, _audioHelper.PlayCricket);
            _eventContainer.Bind(player, STL_EventName.StopCricketSound, _audioHelper.StopCricket);
            _eventContainer.Bind(player, STL_EventName.ChuTurnToLeftAndTalk, _chu.TurnToLeftAndTalk);
            _eventContainer.Bind(player, STL_EventName.ChuTurnToLeft, _chu.TurnToLeft);
            _eventContainer.Bind(player, STL_EventName.ChuTurnToLeftLook, _chu.TurnToLeftLookAndTalk);
            _eventContainer.Bind(player, STL_EventName.LockScene, _zoneManager.LockZones);
            _eventContainer.Bind(player, STL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
            _eventContainer.Bind(player, STL_EventName.OpenChoicePopup, _choicePopup.Open);
            _eventContainer.Bind(player, STL_EventName.IgnoreUnlockSkip, player.IgnoreUnlockSkip);
        }

        private void SetBanjoBandState() {
            // Once the fox is an available pet, the fox actor in the scene is disabled; the band
            // is set Free either way.
            if (_petManager.IsAvailable(PetName.Fox)) {
                _fox.Disable();
            }
            _banjoBand.SetState(STL_BanjoBandState.Free);
        }

        #region CaptureState

        private bool IsReadyForFoxUnlockDialogue() {
            // True only when the walkman dialogue has not been done, the fox is not yet a pet and
            // the Walkman art is unlocked.
            return !_sceneSave.walkmanDialogueComplete
                && !_petManager.IsAvailable(PetName.Fox)
                && _itemManager.IsArtUnlocked(ArtName.Walkman);
        }

        private void CaptureSceneState() {
            // FoxUnlock takes priority over BeforeBoss and can override even a saved Arrival; if
            // neither applies, the saved state is kept, e.g. Usual stays Usual.
            if (IsReadyForFoxUnlockDialogue()) {
                _sceneSave.sceneState = STL_SceneState.FoxUnlock;
            } else if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete)) {
                _sceneSave.sceneState = STL_SceneState.BeforeBoss;
            }
        }

        #endregion

        #region SetState

        private void SetSceneState() {
            switch (_sceneSave.sceneState.value) {
                case STL_SceneState.Arrival:
                    OnArrival();
                    break;
                case STL_SceneState.FoxUnlock:
                    OnFoxUnlock();
                    break;
                case STL_SceneState.BeforeBoss:
                    OnBeforeBoss();
                    break;
                case STL_SceneState.Boss:
                    OnBoss();
                    break;
                // Usual and any state not listed get the default setup.
                default:
                    OnUsual();
                    break;
            }
        }

        private void SetDefaultSettings() {
            _zoneManager.UnlockZones();
            SceneName prevSceneName = _prevSceneName;
            // Coming from STS, Chu idles, the car and repair box start in their default state and
            // a door-close sound plays; from anywhere else, Chu pulls the car in and the repair
            // box waits.
            if (prevSceneName == SceneName.STS) {
                _chu.Idle();
                _car.Init();
                _repairBox.Init();
                _audioHelper.PlayDoorClose();
            } else {
                _chu.Pull();
                _car.Init(LND_CarState.IsBeingPulled);
                _repairBox.Init(LND_RepairBoxState.Wait);
            }
        }

        private void OnUsual() {
            SetDefaultSettings();
            SetBanjoBandState();
            _polarBear.Sit();
            _dialogueHelper.OnUsual();
        }

        #endregion

        #region Boss

        private void OnBeforeBoss() {
            // Missed travel-book photos are prepared here and unlocked only when the boss dialogue
            // ends.
            PrepareMissedTravelBookPhotosOnBeforeBoss();
            SetDefaultSettings();
            SetBanjoBandState();
            _polarBear.Jump();
            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd() {
            StartCoroutine(OnBeforeBossDialogueEndCoroutine());
        }

        private IEnumerator OnBeforeBossDialogueEndCoroutine() {
            // Writing Boss first means a reload from this point on goes straight to OnBoss.
            _sceneSave.sceneState = STL_SceneState.Boss;
            // Clears the selected side quest before selecting the boss quest.
            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();
            UnlockMissedTravelBookPhotosOnBeforeBoss();
            _chu.TurnToRight();
            _polarBear.RunAway();
            // Zones unlock one frame after the state changes above.
            yield return null;
            _zoneManager.UnlockZones();
        }

        #endregion

        #region QuestClue

        private void OnQuestClueDialogueEnd() {
            StartCoroutine(OnQuestClueDialogueEndCoroutine());
        }

        private IEnumerator OnQuestClueDialogueEndCoroutine() {
            _chu.TurnToRight();
            yield return null;
            _zoneManager.UnlockZones();
        }

        #endregion

        #region Boss

        /// <summary>
        /// Boss state: the band is absent and the polar bear is disabled, with no call to the
        /// dialogue helper.
        /// </summary>
        private void OnBoss() {
            SetDefaultSettings();
            _banjoBand.SetState(STL_BanjoBandState.Absent);
            _polarBear.Disable();
        }

        #endregion

        #region Arrival

        private void OnArrival() {
            UnlockMissedTravelBookContentsOnArrival();
            // OnArrivalDialogueStart runs when Chu's arrival pull ends; this subscription is
            // removed in Unsubscribe.
            LND_ChuManager.onArrivalPullEnd += OnArrivalDialogueStart;
            _reminder.ResetSkipCount();
            _tamePetManager.DisappearInstantly();
            _repairBox.SetState(LND_RepairBoxState.Wait);
            _banjoBand.SetState(STL_BanjoBandState.Sleep);
            _polarBear.Sit();
            _chu.Arrive();
            // Bro stays locked until the arrival dialogue ends.
            _bro.Lock();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
            // Zones stay locked for the whole arrival sequence and reopen in
            // OnArrivalDialogueEndCoroutine.
            _zoneManager.LockZones();
            _audioHelper.PlayArrival();
        }

        private void OnArrivalDialogueStart() {
            _dialogueHelper.OnArrival();
        }

        private void OnArrivalDialogueEnd() {
            StartCoroutine(OnArrivalDialogueEndCoroutine());
        }

        private IEnumerator OnArrivalDialogueEndCoroutine() {
            // Moving to Usual first means a reload skips the arrival sequence.
            _sceneSave.sceneState = STL_SceneState.Usual;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _car.SetState(LND_CarState.IsBroken);
            _repairBox.SetState(LND_RepairBoxState.Repair);
            UnlockNewShopItems();
            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnArrivalEnd();
            // The tame pet hidden at arrival reappears only after the dialogue helper has been
            // told that arrival ended.
            _tamePetManager.Appear();
        }

        #endregion

        #region Fox

        private void OnFoxUnlock() {
            // The fox sequence starts only when the car reports broken, through
            // OnFoxUnlockDialogueBeforeStart.
            LND_CarManager.onBroken += OnFoxUnlockDialogueBeforeStart;
            _wunderCameraRootTransform.localPosition = _foxUnlockCameraShift;
            _tamePetManager.DisappearInstantly();
            _choicePopup.Init();
            _banjoBand.SetState(STL_BanjoBandState.Sleep);
            _polarBear.Sit();
            _chu.Pull();
            _bro.Lock();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
            _audioHelper.FadeInWalkmanMusic();
            _zoneManager.LockZones();
        }

        public void OnFoxUnlockDialogueBeforeStart() {
            StartCoroutine(OnFoxUnlockDialogueBeforeStartCoroutine());
        }

        private IEnumerator OnFoxUnlockDialogueBeforeStartCoroutine() {
            // The fox couches and, after a fixed 2-second wait, wakes and starts the dialogue
            // through its callback.
            _fox.Couch();
            yield return new WaitForSeconds(2f);
            _fox.Wake(OnFoxUnlockDialogueStart);
        }

        private void OnFoxUnlockDialogueStart() {
            _dialogueHelper.OnFoxUnlock();
            // The walkman music faded in at setup fades out as the dialogue begins.
            _audioHelper.FadeOutWalkmanMusic();
        }

        private void OnFoxUnlockYesDialogueEnd() {
            // The save is updated only after the walkman animation calls back, not here.
            _itemManager.LockArt(ArtName.Walkman);
            _walkman.Present(OnWalkmanTransformationComplete);
        }

        private void OnWalkmanTransformationComplete() {
            StartCoroutine(OnWalkmanTransformationCompleteCoroutine());
        }

        private IEnumerator OnWalkmanTransformationCompleteCoroutine() {
            _sceneSave.sceneState = STL_SceneState.Usual;
            // Marking the walkman dialogue complete keeps CaptureSceneState from choosing
            // FoxUnlock again.
            _sceneSave.walkmanDialogueComplete = true;
            _repairBox.SetState(LND_RepairBoxState.Repair);
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            yield return null;
            // One frame later the fox is unlocked and selected, and routes are set again now that
            // it is a pet.
            _petManager.UnlockAndSelect(PetName.Fox);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();
            _dialogueHelper.OnFoxUnlockEnd();
        }

        private void OnFoxUnlockNoDialogueEnd() {
            StartCoroutine(OnFoxUnlockNoDialogueEndCoroutine());
        }

        private IEnumerator OnFoxUnlockNoDialogueEndCoroutine() {
            // Declining saves the same completion as accepting, so the offer is not repeated, but
            // the fox is not unlocked and routes are not set again.
            _sceneSave.sceneState = STL_SceneState.Usual;
            _sceneSave.walkmanDialogueComplete = true;
            _repairBox.SetState(LND_RepairBoxState.Repair);
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnFoxUnlockEnd();
            _tamePetManager.Appear();
        }

        #endregion

        #region TaskReminder

        protected override void StartRace() {
            // Zones are locked and disabled before the scene moves to the race.
            _zoneManager.LockZones();
            _zoneManager.Disable();
            MoveToRace();
        }

        protected override void OnTaskReminderPopupConfirm() {
            // Confirming the reminder opens the callboard instead; declining starts the race.
            _callboard.Open();
        }

        protected override void OnTaskReminderPopupDecline() {
            StartRace();
        }

        #endregion

        /// <summary>
        /// Runs when the car manager raises onGoodToGo.
        /// </summary>
        private void OnCarGoodToGo() {
            ShowReminderOrStartRace();
        }

        protected override void Subscribe() {
            base.Subscribe();
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        protected override void Unsubscribe() {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            // Also removes the handlers that only OnFoxUnlock and OnArrival add.
            LND_CarManager.onBroken -= OnFoxUnlockDialogueBeforeStart;
            LND_ChuManager.onArrivalPullEnd -= OnArrivalDialogueStart;
        }

    }
}
