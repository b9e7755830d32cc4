/*
 * Drives one landing scene through its story phases and restores the current phase from a
 * persistent save record each time the scene loads. InitLanding captures the record, initialises
 * actors, promotes the saved phase in CaptureSceneState, binds dialogue events, and then
 * SetSceneState dispatches to that phase's handler. Each handler lays out characters, car, repair
 * box, zones and audio, and unlocks dialogue servers. Dialogue-end callbacks write the next phase
 * into the record, advance the actors and unlock zones one frame later. The car's good-to-go event
 * leads to either the task reminder or the race.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using SaveData = SlotBiomeData.PersistentBiomeData.GF.Landing;

namespace DALRITRO.Landings
{
    public class GFL_Manager : LND_Manager<GFL_Manager>
    {
        [Header("GFL")]
        [SerializeField] GFL_ChuManager _chu = default;
        [SerializeField] GFL_Deerman _deerman = default;
        [SerializeField] GFL_Ferret _ferret = default;
        [SerializeField] LND_Callboard _callboard = default;
        [SerializeField] LND_CommonRepairBox _repairBox = default;
        [SerializeField] LND_CommonWorldRouteHelper _routeHelper = default;
        [SerializeField] GFL_DialogueServerHelper _dialogueHelper = default;
        [SerializeField] GFL_DialogueEventContainer _eventContainer = default;
        [SerializeField] GFL_AudioHelper _audioHelper = default;
        [SerializeField] GFL_KickableHelper _kickableHelper = default;

        /// <summary>
        /// Persistent landing record taken from the save slot; CaptureSceneState, SetSceneState and
        /// the dialogue-end coroutines all read or write its sceneState.
        /// </summary>
        private SaveData _sceneSave = default;

        protected override void InitLanding()
        {
            base.InitLanding();

            // Must run before CaptureSceneState and _kickableHelper.Init, which both read
            // _sceneSave.
            CaptureSaveData();

            _chu.Init();
            _ferret.Init();
            _routeHelper.SetAll();
            // Runs before SetSceneState so the dispatch sees the promoted phase, and before
            // _kickableHelper.Init so that helper receives the same phase.
            CaptureSceneState();

            _bro.Init();
            _kickableHelper.Init(_sceneSave.sceneState);
            // Dialogue events are bound before any phase handler runs.
            InitDiaglogues();
            SetSceneState();
        }

        private void CaptureSaveData()
        {
            _sceneSave = _saveSlot.persistentBiomeData.gf.landing;
        }

        /// <summary>
        /// Maps each named event on the shared dialogue player to a scene callback; several go
        /// straight to actor, audio or zone methods with no wrapper.
        /// </summary>
        protected override void InitDiaglogues()
        {
            base.InitDiaglogues();

            LND_DialoguePlayer player = base._dialogueManager.player;

            _eventContainer.Bind(player, GFL_EventName.ArrivalEnd, OnArrivalDialogueEnd);
            _eventContainer.Bind(player, GFL_EventName.FerretMeetEnd, OnFerretMeetDialogueEnd);
            _eventContainer.Bind(player, GFL_EventName.FerretUnlockStart, OnFerretUnlockDialogueStart);
            _eventContainer.Bind(player, GFL_EventName.FerretUnlockEnd, OnFerretUnlockDialogueEnd);
            _eventContainer.Bind(player, GFL_EventName.FerretQuestDialogueStart, OnFerretQuestDialogueStart);
            _eventContainer.Bind(player, GFL_EventName.FerretQuestDialogueEnd, OnFerretQuestDialogueEnd);
            _eventContainer.Bind(player, GFL_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(player, GFL_EventName.PlayCricketSound, _audioHelper.PlayCricket);
            _eventContainer.Bind(player, GFL_EventName.StopCricketSound, _audioHelper.StopCricket);
            _eventContainer.Bind(player, GFL_EventName.ChuTurnToLeftAndTalk, _chu.TurnToLeftAndTalk);
            _eventContainer.Bind(player, GFL_EventName.ChuTurnToLeft, _chu.TurnToLeft);
            _eventContainer.Bind(player, GFL_EventName.LockScene, _zoneManager.LockZones);
            _eventContainer.Bind(player, GFL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
        }

        /// <summary>
        /// A ferret that is already available as a pet is hidden in the scene; otherwise it stands
        /// idle.
        /// </summary>
        private void SetFerretState()
        {
            if (_petManager.IsAvailable(PetName.Ferret))
            {
                _ferret.Disable();
            }
            else
            {
                _ferret.Idle();
            }
        }

        /// <summary>
        /// Promotes the saved phase on load, and the first matching rule wins. Example: a save left
        /// at AfterArrival becomes FerretMeet, provided the boss dialogue is not ready and the
        /// previous-scene check allows a change; if that check fails, the phase stays AfterArrival
        /// and SetSceneState sends it to OnUsual.
        /// </summary>
        private void CaptureSceneState()
        {
            // The boss rule wins over every other rule and skips the previous-scene check.
            if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete))
            {
                _sceneSave.sceneState = GFL_SceneState.BeforeBoss;
                return;
            }
            if (!CanSceneStateBeChangedAfterPrevScene())
            {
                return;
            }
            if (GFL_SceneState.AfterArrival == _sceneSave.sceneState)
            {
                _sceneSave.sceneState = GFL_SceneState.FerretMeet;
                return;
            }
        }

        private void SetSceneState()
        {
            // Usual, AfterArrival and any other unlisted phase fall through to OnUsual.
            switch (_sceneSave.sceneState.value)
            {
                case GFL_SceneState.Arrival:        OnArrival();      break;
                case GFL_SceneState.FerretMeet:     OnFerretMeetDialogueStart();   break;
                case GFL_SceneState.BeforeBoss:     OnBeforeBoss();   break;
                case GFL_SceneState.Boss:           OnBoss();         break;
                default:                            OnUsual();        break;
            }
        }

        /// <summary>
        /// Baseline layout for the non-cutscene phases: zones are always unlocked, then actor poses
        /// depend on the scene the player came from.
        /// </summary>
        private void SetDefaultSettings()
        {
            _zoneManager.UnlockZones();
            // Coming from GFS, Chu idles, the car and repair box use their default init states and
            // the door-close sound plays; from any other scene, Chu pulls the car and the repair
            // box waits.
            switch (_prevSceneName)
            {
                case SceneName.GFS:
                {
                    _chu.Idle();
                    _car.Init();
                    _repairBox.Init();
                    _audioHelper.PlayDoorClose();
                    break;
                }
                default:
                {
                    _chu.Pull();
                    _car.Init(LND_CarState.IsBeingPulled);
                    _repairBox.Init(LND_RepairBoxState.Wait);
                    break;
                }
            }
        }

        private void OnUsual()
        {
            SetDefaultSettings();
            SetFerretState();
            _deerman.Walk();
            _audioHelper.PlayRaceMusic();
            _dialogueHelper.OnUsual();
        }

        /// <summary>
        /// Missed travel book photos are prepared here and unlocked later in
        /// OnBeforeBossDialogueEndCoroutine.
        /// </summary>
        private void OnBeforeBoss()
        {
            PrepareMissedTravelBookPhotosOnBeforeBoss();

            SetDefaultSettings();
            SetFerretState();
            _deerman.Idle();
            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd()
        {
            StartCoroutine(OnBeforeBossDialogueEndCoroutine());
        }

        /// <summary>
        /// Writes Boss so that a reload dispatches to OnBoss, clears the selected side quest and
        /// selects the boss quest.
        /// </summary>
        private IEnumerator OnBeforeBossDialogueEndCoroutine()
        {
            _sceneSave.sceneState = GFL_SceneState.Boss;
            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();
            UnlockMissedTravelBookPhotosOnBeforeBoss();
            _chu.TurnToRight();
            // Zones unlock one frame after this method's other changes; the other dialogue-end
            // coroutines use the same one-frame step.
            yield return null;
            _zoneManager.UnlockZones();
        }

        private void OnQuestClueDialogueEnd()
        {
            StartCoroutine(OnQuestClueDialogueEndCoroutine());
        }

        private IEnumerator OnQuestClueDialogueEndCoroutine()
        {
            _chu.TurnToRight();
            yield return null;
            _zoneManager.UnlockZones();
        }

        /// <summary>
        /// The boss phase removes the ferret and the deerman; SetDefaultSettings has already
        /// unlocked the zones.
        /// </summary>
        private void OnBoss()
        {
            SetDefaultSettings();
            _ferret.Disable();
            _deerman.Disable();
        }

        /// <summary>
        /// Arrival cutscene: zones and _bro are locked and the car is being pulled. The arrival
        /// dialogue starts only when Chu raises onArrivalPullEnd, a handler that Unsubscribe
        /// removes.
        /// </summary>
        private void OnArrival()
        {
            UnlockMissedTravelBookContentsOnArrival();
            LND_ChuManager.onArrivalPullEnd += OnArrivalDialogueStart;
            _reminder.ResetSkipCount();
            _tamePetManager.DisappearInstantly();
            _ferret.Idle();
            _deerman.Idle();
            _chu.Arrive();
            _bro.Lock();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
            _zoneManager.LockZones();
            _audioHelper.PlayArrival();
        }

        private void OnArrivalDialogueStart()
        {
            _dialogueHelper.OnArrival();
        }

        private void OnArrivalDialogueEnd()
        {
            StartCoroutine(OnArrivalDialogueEndCoroutine());
        }

        /// <summary>
        /// Writes AfterArrival, which CaptureSceneState can turn into FerretMeet on a later load;
        /// the car becomes broken and the repair box switches to Repair.
        /// </summary>
        private IEnumerator OnArrivalDialogueEndCoroutine()
        {
            _sceneSave.sceneState = GFL_SceneState.AfterArrival;
            _deerman.Walk();
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _car.SetState(LND_CarState.IsBroken);
            _repairBox.SetState(LND_RepairBoxState.Repair);
            UnlockNewShopItems();
            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnArrivalEnd();
            _tamePetManager.Appear();
        }

        /// <summary>
        /// Called directly from SetSceneState rather than by a dialogue event; it sets up the
        /// meeting and unlocks its dialogue.
        /// </summary>
        private void OnFerretMeetDialogueStart()
        {
            _tamePetManager.DisappearInstantly();
            _deerman.Walk();
            _ferret.TalkRight();
            _chu.LookToLeft();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _zoneManager.LockZones();
            _audioHelper.PlayRaceMusic();
            _dialogueHelper.OnFerretMeet();
        }

        private void OnFerretMeetDialogueEnd()
        {
            StartCoroutine(OnFerretMeetDialogueEndCoroutine());
        }

        private IEnumerator OnFerretMeetDialogueEndCoroutine()
        {
            // After the meeting the save moves to Usual, so later loads go through OnUsual.
            _sceneSave.sceneState = GFL_SceneState.Usual;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _ferret.IdleAfterTalkRight();
            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnFerretMeetEnd();
            _tamePetManager.Appear();
        }

        private void OnFerretUnlockDialogueStart()
        {
            _ferret.TalkRight();
            _dialogueHelper.OnFerretUnlock();
        }

        private void OnFerretUnlockDialogueEnd()
        {
            StartCoroutine(OnFerretUnlockDialogueEndCoroutine());
        }

        /// <summary>
        /// The ferret is unlocked and selected as a pet only after the one-frame wait, and the
        /// routes are set again right after that unlock.
        /// </summary>
        private IEnumerator OnFerretUnlockDialogueEndCoroutine()
        {
            _chu.TurnFromLookToIdle();
            _ferret.IdleAfterTalkRight();
            yield return null;
            _petManager.UnlockAndSelect(PetName.Ferret);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();
        }

        private void OnFerretQuestDialogueStart()
        {
            _ferret.TalkRight();
        }

        private void OnFerretQuestDialogueEnd()
        {
            StartCoroutine(OnFerretQuestDialogueEndCoroutine());
        }

        private IEnumerator OnFerretQuestDialogueEndCoroutine()
        {
            _chu.TurnToRight();
            _ferret.IdleAfterTalkRight();
            yield return null;
            _zoneManager.UnlockZones();
        }

        /// <summary>
        /// Zones are locked and disabled before the scene moves to the race.
        /// </summary>
        protected override void StartRace()
        {
            _zoneManager.LockZones();
            _zoneManager.Disable();
            MoveToRace();
        }

        /// <summary>
        /// Confirming the task reminder opens the callboard instead of racing; declining starts the
        /// race.
        /// </summary>
        protected override void OnTaskReminderPopupConfirm()
        {
            _callboard.Open();
        }

        protected override void OnTaskReminderPopupDecline()
        {
            StartRace();
        }

        private void OnCarGoodToGo()
        {
            ShowReminderOrStartRace();
        }

        /// <summary>
        /// onGoodToGo is a static event, so Unsubscribe must remove this handler; it also removes
        /// the arrival pull handler added in OnArrival.
        /// </summary>
        protected override void Subscribe()
        {
            base.Subscribe();
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            LND_ChuManager.onArrivalPullEnd -= OnArrivalDialogueStart;
        }
    }
}
