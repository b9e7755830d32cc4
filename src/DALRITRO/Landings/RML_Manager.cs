/*
 * Runs the RM landing scene as a state machine driven by the save data. InitLanding captures the
 * landing save block and decides which scene state applies: goat unlock, before-boss, or advancing
 * from after-arrival to goat meet. It then binds dialogue events and sets up characters, car,
 * repair box and zones for that state. Each cutscene state locks zones and starts a dialogue. The
 * bound end event writes the next state through _sceneSave, unlocks zones and resumes normal play.
 */
using System.Collections;
using Tactile;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    public class RML_Manager : LND_Manager<RML_Manager> {
        [Header("RML")]
        [SerializeField] private RML_ChuManager _chu = default;
        [SerializeField] private RML_Goat _goat = default;
        [SerializeField] private RML_WitchDoctorManager _witchDoctor = default;
        [SerializeField] private LND_Callboard _callboard = default;
        [SerializeField] private LND_BaseRepairBox _repairBox = default;
        [SerializeField] private RML_WorldRouteHelper _routeHelper = default;
        [SerializeField] private RML_DialogueServerHelper _dialogueHelper = default;
        [SerializeField] private RML_DialogueEventContainer _eventContainer = default;
        [SerializeField] private LND_SideQuestCounter _flowerCounter = default;
        [SerializeField] private RML_AudioHelper _audioHelper = default;

        private SlotBiomeData.PersistentBiomeData.RM.Landing _sceneSave;

        /// <summary>
        /// Order matters here. The save block must be captured before CaptureSceneState reads it.
        /// _bro.Init runs after the state is decided, so the state it reads, such as for
        /// RML_BroLocationHelper.appearPoint, is current. Dialogue events are bound before
        /// SetSceneState, which may start a dialogue at once.
        /// </summary>
        protected override void InitLanding() {
            base.InitLanding();
            CaptureSaveData();

            _chu.Init();
            _routeHelper.SetAll();
            CaptureSceneState();
            _bro.Init();
            SetFlowerCounterState();
            InitDiaglogues();
            SetSceneState();
        }

        private void CaptureSaveData() {
            _sceneSave = _saveSlot.persistentBiomeData.rm.landing;
        }

        /// <summary>
        /// Maps each dialogue event name to a handler on this manager, on the goat, Chu, zone
        /// manager, flower counter or witch doctor. SetSceneState can start a dialogue straight
        /// away, so this binding must precede it.
        /// </summary>
        protected override void InitDiaglogues() {
            base.InitDiaglogues();

            LND_DialoguePlayer dialoguePlayer = _dialogueManager.player;

            _eventContainer.Bind(dialoguePlayer, RML_EventName.ArrivalEnd, OnArrivalDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.GoatMeetEnd, OnGoatMeetDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.GoatUnlockEnd, OnGoatUnlockDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.GoatBaa, _goat.Baa);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.ChuTurnToLeftAndTalk, _chu.TurnToLeftAndTalk);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.ChuTurnToLeft, _chu.TurnToLeft);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.LockScene, _zoneManager.LockZones);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.ShowFlowerCounter, _flowerCounter.FadeIn);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.HideFlowerCounter, _flowerCounter.FadeOut);
            _eventContainer.Bind(dialoguePlayer, RML_EventName.WitchDoctorFlyAway, _witchDoctor.FlyAway);
        }

        /// <summary>
        /// Restores a counter left visible by RML_FlowerCounter.FadeIn in an earlier session.
        /// </summary>
        private void SetFlowerCounterState() {
            if (_sceneSave.hasFlowerCounter) {
                _flowerCounter.Show();
            }
        }

        /// <summary>
        /// The wild goat is hidden once the goat pet is available. Otherwise it idles with its talk
        /// variants included.
        /// </summary>
        private void SetGoatState() {
            if (_petManager.IsAvailable(PetName.Goat)) {
                _goat.Disable();
                return;
            }

            _goat.Idle();
        }

        /// <summary>
        /// The checks run in priority order and the first match wins. For example, if the flower
        /// quest is ready for the goat unlock, GoatUnlock is saved even when before-boss conditions
        /// also hold. AfterArrival advances to GoatMeet only when
        /// CanSceneStateBeChangedAfterPrevScene allows it. If nothing matches, the saved state is
        /// left as it is.
        /// </summary>
        private void CaptureSceneState() {
            if (IsReadyForPetUnlockDialogue(QuestName.RM_Flowers, PetName.Goat)) {
                _sceneSave.sceneState = RML_SceneState.GoatUnlock;
                return;
            }

            if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete)) {
                _sceneSave.sceneState = RML_SceneState.BeforeBoss;
                return;
            }

            if (!CanSceneStateBeChangedAfterPrevScene()) {
                return;
            }

            if (RML_SceneState.AfterArrival == _sceneSave.sceneState) {
                _sceneSave.sceneState = RML_SceneState.GoatMeet;
                return;
            }
        }

        /// <summary>
        /// Any state without its own case uses OnUsual. This includes Usual, and AfterArrival when
        /// it was not advanced to GoatMeet.
        /// </summary>
        private void SetSceneState() {
            switch (_sceneSave.sceneState.value) {
                case RML_SceneState.Arrival:
                    OnArrival();
                    break;

                case RML_SceneState.GoatMeet:
                    OnGoatMeetDialogueStart();
                    break;

                case RML_SceneState.GoatUnlock:
                    OnGoatUnlockDialogueStart();
                    break;

                case RML_SceneState.BeforeBoss:
                    OnBeforeBoss();
                    break;

                case RML_SceneState.Boss:
                    OnBoss();
                    break;

                default:
                    OnUsual();
                    break;
            }
        }

        /// <summary>
        /// Coming back from RMS, Chu idles, the car and repair box take their default Init, and the
        /// door-close sound plays. From any other scene, Chu pulls the car in and the repair box
        /// waits.
        /// </summary>
        private void SetDefaultSettings() {
            _zoneManager.UnlockZones();

            switch (_prevSceneName) {
                case SceneName.RMS:
                    _chu.Idle();
                    _car.Init();
                    _repairBox.Init();
                    _audioHelper.PlayDoorClose();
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
            SetGoatState();
            _witchDoctor.RandomSitIdle();

            _dialogueHelper.OnUsual();
        }

        /// <summary>
        /// Travel book photos are prepared here but unlocked only when the before-boss dialogue
        /// ends.
        /// </summary>
        private void OnBeforeBoss() {
            PrepareMissedTravelBookPhotosOnBeforeBoss();

            SetDefaultSettings();
            SetGoatState();
            _witchDoctor.FlyIdle();
            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd() {
            StartCoroutine(
                OnBeforeBossDialogueEndCoroutine()
            );
        }

        /// <summary>
        /// Boss is saved first, the side quest is cleared and the boss quest is selected. Zones
        /// unlock one frame after Chu turns right.
        /// </summary>
        private IEnumerator OnBeforeBossDialogueEndCoroutine() {
            _sceneSave.sceneState = RML_SceneState.Boss;
            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();

            UnlockMissedTravelBookPhotosOnBeforeBoss();

            _chu.TurnToRight();
            yield return null;
            _zoneManager.UnlockZones();
        }

        private void OnQuestClueDialogueEnd() {
            StartCoroutine(
                OnQuestClueDialogueEndCoroutine()
            );
        }

        private IEnumerator OnQuestClueDialogueEndCoroutine() {
            _chu.TurnToRight();
            yield return null;
            _zoneManager.UnlockZones();
        }

        private void OnBoss() {
            SetDefaultSettings();
            _goat.Disable();
            _witchDoctor.Disable();
        }

        /// <summary>
        /// The arrival dialogue does not start here. It starts from
        /// LND_ChuManager.onArrivalPullEnd, and Unsubscribe removes that handler.
        /// </summary>
        private void OnArrival() {
            UnlockMissedTravelBookContentsOnArrival();

            LND_ChuManager.onArrivalPullEnd += OnArrivalDialogueStart;
            _reminder.ResetSkipCount();
            _tamePetManager.DisappearInstantly();
            _goat.IdleSilent();
            _witchDoctor.SitLookIdle();
            _chu.Arrive();
            _bro.Lock();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
            _zoneManager.LockZones();
            _audioHelper.PlayArrival();
        }

        private void OnArrivalDialogueStart() {
            _dialogueHelper.OnArrival();
        }

        private void OnArrivalDialogueEnd() {
            StartCoroutine(OnArrivalDialogueEndCoroutine());
        }

        /// <summary>
        /// AfterArrival is saved before anything else. If the scene is left now, the next load's
        /// CaptureSceneState may move it on to GoatMeet.
        /// </summary>
        private IEnumerator OnArrivalDialogueEndCoroutine() {
            _sceneSave.sceneState = RML_SceneState.AfterArrival;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _car.SetState(LND_CarState.IsBroken);
            _repairBox.SetState(LND_RepairBoxState.Repair);
            UnlockNewShopItems();

            yield return null;
            _zoneManager.UnlockZones();

            _dialogueHelper.OnArrivalEnd();
            _callboard.Open();
            _tamePetManager.Appear();
        }

        /// <summary>
        /// Shares its setup with OnGoatUnlockDialogueStart: car broken, repair box in Repair, bro
        /// and zones locked. Only the dialogue started differs.
        /// </summary>
        private void OnGoatMeetDialogueStart() {
            _tamePetManager.DisappearInstantly();
            _goat.IdleSilent();
            _witchDoctor.SitLookIdle();
            _chu.LookToLeft();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _zoneManager.LockZones();
            _dialogueHelper.OnGoatMeet();
        }

        private void OnGoatMeetDialogueEnd() {
            StartCoroutine(OnGoatMeetDialogueEndCoroutine());
        }

        /// <summary>
        /// Selecting RM_Flowers starts the side quest that CaptureSceneState later checks to move
        /// into GoatUnlock.
        /// </summary>
        private IEnumerator OnGoatMeetDialogueEndCoroutine() {
            _sceneSave.sceneState = RML_SceneState.Usual;
            _questManager.SelectSideQuest(QuestName.RM_Flowers);
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            
            yield return null;
            _zoneManager.UnlockZones();
            
            _dialogueHelper.OnGoatMeetEnd();
            _tamePetManager.Appear();
        }

        private void OnGoatUnlockDialogueStart() {
            _tamePetManager.DisappearInstantly();
            _goat.IdleSilent();
            _witchDoctor.SitLookIdle();
            _chu.LookToLeft();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _zoneManager.LockZones();
            _dialogueHelper.OnGoatUnlock();
        }

        private void OnGoatUnlockDialogueEnd() {
            StartCoroutine(OnGoatUnlockDialogueEndCoroutine());
        }

        /// <summary>
        /// A timed sequence: the counter fades out, the goat chews 0.3 s later, then baas 2.5 s
        /// after that. The goat pet is unlocked before _routeHelper.SetAll, which picks its layout
        /// from PetManager.I.hasUnlockedPets. Usual is saved last, so if the coroutine stops early
        /// the saved state stays GoatUnlock.
        /// </summary>
        private IEnumerator OnGoatUnlockDialogueEndCoroutine() {
            _flowerCounter.FadeOut();
            yield return new WaitForSeconds(0.3F);
            
            _goat.Chew();
            yield return new WaitForSeconds(2.5F);
            
            _goat.Baa();
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _petManager.UnlockAndSelect(PetName.Goat);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();

            _dialogueHelper.OnGoatUnlockEnd();

            _sceneSave.sceneState = RML_SceneState.Usual;
        }

        /// <summary>
        /// Zones are locked and the zone manager disabled before the move to the race.
        /// </summary>
        protected override void StartRace() {
            _zoneManager.LockZones();
            _zoneManager.Disable();
            MoveToRace();
        }
        
        #region Handlers
        /// <summary>
        /// Confirming the task reminder opens the callboard, while declining it goes straight to
        /// the race.
        /// </summary>
        protected override void OnTaskReminderPopupConfirm() {
            _callboard.Open();
        }

        protected override void OnTaskReminderPopupDecline() {
            StartRace();
        }

        /// <summary>
        /// Reached through LND_CarManager.onGoodToGo, which Subscribe attaches.
        /// </summary>
        private void OnCarGoodToGo() {
            ShowReminderOrStartRace();
        }
        #endregion

        #region Delegate Subscribtions
        protected override void Subscribe() {
            base.Subscribe();
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        /// <summary>
        /// Also removes the arrival-pull handler added in OnArrival. Removing a handler that was
        /// never added leaves the event unchanged.
        /// </summary>
        protected override void Unsubscribe() {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            LND_ChuManager.onArrivalPullEnd -= OnArrivalDialogueStart;
        }
        #endregion
    }
}
