/*
 * Runs the WF landing scene as a saved state machine. InitLanding captures the landing save and
 * sets up characters and routes. It then moves the saved scene state forward from quest and pet
 * progress, binds dialogue events to handlers, and finally calls the start routine for the
 * resulting state. Each start routine places characters, car, repair box and zones, and unlocks
 * the matching dialogue servers. Each dialogue-end coroutine first writes the next state to the
 * save, then restores the scene, waits one frame and unlocks zones. States run Arrival,
 * AfterArrival, OwlMeet, Usual, then OwlUnlock, CrowBack and Usual again, with BeforeBoss leading
 * to Boss when boss progress calls for it.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class WFL_Manager : LND_Manager<WFL_Manager>
    {
        [Header("WFL")]
        [SerializeField] private WFL_ChuManager _chu;
        [SerializeField] private WFL_Crow       _crow;
        [SerializeField] private WFL_Owl        _owl;
        [SerializeField] private LND_SideQuestCounter _blueberryCounter;
        [SerializeField] private LND_Callboard _callboard;
        [SerializeField] private LND_CommonRepairBox _repairBox;
        // helpers
        [SerializeField] private LND_CommonWorldRouteHelper     _routeHelper;
        [SerializeField] private WFL_DialogueServerHelper       _dialogueHelper;
        [SerializeField] private WFL_DialogueEventContainer     _eventContainer;
        [SerializeField] private WFL_AudioHelper                _audioHelper;

        /// <summary>
        /// This is the landing record that all state reads and writes go through; it is set in
        /// CaptureSaveData.
        /// </summary>
        private SlotBiomeData.PersistentBiomeData.WF.Landing _sceneSave;

        protected override void InitLanding()
        {
            // setup save
            base.InitLanding();
            // _saveSlot is read here, after base.InitLanding has run.
            CaptureSaveData();
            // setup character behaviours
            _chu.Init();
            _routeHelper.SetAll();
            // set state
            CaptureSceneState();
            // The scene state has already been moved forward at this point, so the code below acts
            // on the final state. SetSceneState runs last, so any dialogue servers it unlocks find
            // their end events already bound.
            _bro.Init();
            SetBlueberryCounterState();
            InitDiaglogues();
            SetSceneState();
        }

        private void CaptureSaveData()
        {
            _sceneSave = _saveSlot.persistentBiomeData.wf.landing;
        }

        protected override void InitDiaglogues()
        {
            // trigger touch will fire event in listner container
            base.InitDiaglogues();
            // Each binding routes an event raised by the dialogue player to a handler. The End
            // events drive the scene state machine. The others trigger character, audio, counter
            // and zone actions partway through a dialogue.
            var player = _dialogueManager.player;
            _eventContainer.Bind(player, WFL_EventName.ArrivalEnd,            OnArrivalDialogueEnd);
            _eventContainer.Bind(player, WFL_EventName.OwlMeetEnd,            OnOwlMeetDialogueEnd);
            _eventContainer.Bind(player, WFL_EventName.OwlUnlockEnd,          OnOwlUnlockDialogueEnd);
            _eventContainer.Bind(player, WFL_EventName.BossEnd,               OnBeforeBossDialogueEnd);
            _eventContainer.Bind(player, WFL_EventName.PlayCricketSound,      _audioHelper.PlayCricket);
            _eventContainer.Bind(player, WFL_EventName.StopCricketSound,      _audioHelper.StopCricket);
            _eventContainer.Bind(player, WFL_EventName.ShowBlueberryCounter,  _blueberryCounter.FadeIn);
            _eventContainer.Bind(player, WFL_EventName.ChuTurnToLeftAndTalk,  _chu.TurnToLeftAndTalk);
            _eventContainer.Bind(player, WFL_EventName.ChuTurnToLeft,         _chu.TurnToLeft);
            _eventContainer.Bind(player, WFL_EventName.ChuWalk,               _chu.WalkToOwl);
            _eventContainer.Bind(player, WFL_EventName.OwlTurn,               _owl.TurnToFront);
            _eventContainer.Bind(player, WFL_EventName.CrowEat,               _crow.EatBlueberries);
            _eventContainer.Bind(player, WFL_EventName.HideBlueberryCounter,  _blueberryCounter.FadeOut);
            _eventContainer.Bind(player, WFL_EventName.CrowFlyAway,           _crow.FlyAway);
            _eventContainer.Bind(player, WFL_EventName.OwlFlyAway,            _owl.FlyAway);
            // LockScene lets a dialogue lock the zones itself; the end handlers unlock them again.
            _eventContainer.Bind(player, WFL_EventName.LockScene,             _zoneManager.LockZones);
            _eventContainer.Bind(player, WFL_EventName.QuestClueEnd,          OnQuestClueDialogueEnd);
            _eventContainer.Bind(player, WFL_EventName.CrowBackEnd,           OnCrowBackDialogueEnd);
        }

        private void SetBlueberryCounterState()
        {
            // A counter that has been shown once comes back on every later load.
            if (_sceneSave.hasBlueberryCounter)
            {
                _blueberryCounter.Show();
            }
        }

        private void SetOwlState()
        {
            // Once the owl pet is available, the scene owl is hidden. Until then it stands in
            // playful mode.
            if (_petManager.IsAvailable(PetName.Owl))
            {
                _owl.Disable();
            }
            else
            {
                _owl.Init(true);
            }
        }

        private void CaptureSceneState()
        {
            // Checks run in priority order and the first match wins. A saved CrowBack is kept so
            // its dialogue still plays. The owl unlock comes before the boss dialogue, and the
            // boss dialogue before the ordinary AfterArrival-to-OwlMeet step.
            if (WFL_SceneState.CrowBack == _sceneSave.sceneState)
            {
                return;
            }
            if (IsReadyForPetUnlockDialogue(QuestName.WF_Blueberries,
                                            PetName.Owl))
            {
                _sceneSave.sceneState = WFL_SceneState.OwlUnlock;
                return;
            }
            // The base decides from the saved flag whether the boss dialogue is still pending.
            if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete))
            {
                _sceneSave.sceneState = WFL_SceneState.BeforeBoss;
                return;
            }
            // Without the base's permission to change state after the previous scene, the saved
            // state is left as it is.
            if (!CanSceneStateBeChangedAfterPrevScene())
            {
                return;
            }
            // next state
            if (WFL_SceneState.AfterArrival == _sceneSave.sceneState)
            {
                // This is the only ordinary step taken here. For example, a save left at
                // AfterArrival becomes OwlMeet on the next permitted load.
                _sceneSave.sceneState = WFL_SceneState.OwlMeet;
                return;
            }
        }

        private void SetSceneState()
        {
            switch (_sceneSave.sceneState.value)
            {
                case WFL_SceneState.Arrival:
                    OnArrival();
                    break;
                case WFL_SceneState.OwlMeet:
                    OnOwlMeetDialogueStart();
                    break;
                case WFL_SceneState.OwlUnlock:
                    OnOwlUnlockDialogueStart();
                    break;
                case WFL_SceneState.CrowBack:
                    OnCrowBackDialogueStart();
                    break;
                case WFL_SceneState.BeforeBoss:
                    OnBeforeBoss();
                    break;
                case WFL_SceneState.Boss:
                    OnBoss();
                    break;
                // Any state with no case of its own, such as Usual, or an AfterArrival that was
                // not moved forward, gets the ordinary setup.
                default:
                    OnUsual();
                    break;
            }
        }

        private void SetDefaultSettings()
        {
            // Every path through this method unlocks the zones.
            _zoneManager.UnlockZones();
            // Coming from WFS, Chu is idle, the car and repair box get their plain init, and the
            // door-close sound plays. From any other scene, Chu is shown pulling the car and the
            // repair box waits.
            switch (_prevSceneName)
            {
                case SceneName.WFS:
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

        private void OnUsual()
        {
            SetDefaultSettings();
            SetOwlState();
            _crow.Init(true);
            _dialogueHelper.OnUsual();
        }

        private void OnBeforeBoss()
        {
            // Missed travel-book photos are prepared before the default setup; they are unlocked
            // only when the boss dialogue ends.
            PrepareMissedTravelBookPhotosOnBeforeBoss();
            SetDefaultSettings();
            SetOwlState();
            // The crow is not playful during the boss lead-in; the boss dialogue end later sends
            // it flying to the race.
            _crow.Init(false);
            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd() => StartCoroutine(OnBeforeBossDialogueEndCoroutine());

        private System.Collections.IEnumerator OnBeforeBossDialogueEndCoroutine()
        {
            // save proper state first
            _sceneSave.sceneState = WFL_SceneState.Boss;
            // Any side quest is cleared, and the boss quest is selected in its place.
            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();
            UnlockMissedTravelBookPhotosOnBeforeBoss();

            _chu.TurnToRight();
            _crow.FlyToRace();
            // Zones unlock one frame after the characters start moving; every dialogue-end
            // coroutine here uses the same one-frame wait.
            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnQuestClueDialogueEnd() => StartCoroutine(OnQuestClueDialogueEndCoroutine());

        private System.Collections.IEnumerator OnQuestClueDialogueEndCoroutine()
        {
            _chu.TurnToRight();
            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnBoss()
        {
            SetDefaultSettings();
            // No dialogue-helper call is made here, so this manager unlocks no dialogue server in
            // the Boss state.
            _crow.Disable();
            _owl.Disable();
            // no boss thoughts here,
            // the boss has already revealed itself in a dialogue
        }

        private void OnArrival()
        {
            UnlockMissedTravelBookContentsOnArrival();
            // The arrival dialogue servers unlock only once Chu finishes the arrival pull. This
            // handler is not removed when it fires; Unsubscribe removes it.
            LND_ChuManager.onArrivalPullEnd += OnArrivalDialogueStart;
            _reminder.ResetSkipCount();
            _owl.Init(true);
            _crow.Init(false);
            _chu.Arrive();
            _bro.Lock();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
            // Zones stay locked until the arrival dialogue ends.
            _zoneManager.LockZones();
            _audioHelper.PlayLightOnIce();
        }

        private void OnArrivalDialogueStart()
        {
            _dialogueHelper.OnArrival();
        }

        private void OnArrivalDialogueEnd() => StartCoroutine(OnArrivalDialogueEndCoroutine());

        private System.Collections.IEnumerator OnArrivalDialogueEndCoroutine()
        {
            // Moving to AfterArrival lets a later permitted load step on to OwlMeet in
            // CaptureSceneState.
            _sceneSave.sceneState = WFL_SceneState.AfterArrival;
            _crow.Init(true);
            _bro.Unlock();
            _chu.TurnFromLookToIdle();
            _car.SetState(LND_CarState.IsBroken);
            _repairBox.SetState(LND_RepairBoxState.Repair);
            UnlockNewShopItems();

            yield return null;
            _zoneManager.UnlockZones();
            // The quest dialogue server is unlocked only after the frame wait, together with the
            // zones.
            _dialogueHelper.OnArrivalEnd();
            _callboard.Open();
        }

        private void OnOwlMeetDialogueStart()
        {
            _chu.Idle();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _owl.Init(false);
            _crow.Init(false);
            _zoneManager.LockZones();
            _dialogueHelper.OnOwlMeet();
        }

        private void OnOwlMeetDialogueEnd() => StartCoroutine(OnOwlMeetDialogueEndCoroutine());

        private System.Collections.IEnumerator OnOwlMeetDialogueEndCoroutine()
        {
            _sceneSave.sceneState = WFL_SceneState.Usual;
            // The owl meet hands the player the blueberries side quest. Owl unlock is reached on a
            // later load, once IsReadyForPetUnlockDialogue accepts that quest for the owl.
            _questManager.SelectSideQuest(QuestName.WF_Blueberries);
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            _owl.Init(true);
            _crow.Init(true);

            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnOwlMeetEnd();
        }

        private void OnOwlUnlockDialogueStart()
        {
            _zoneManager.LockZones();
            // The owl and the crow are both non-playful while the unlock dialogue plays.
            _owl.Init(false);
            _crow.Init(false);
            _chu.LookToLeft();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);
            _audioHelper.PlayLightOnIce();
            _dialogueHelper.OnOwlUnlock();
        }

        private void OnOwlUnlockDialogueEnd() => StartCoroutine(OnOwlUnlockDialogueEndCoroutine());

        private System.Collections.IEnumerator OnOwlUnlockDialogueEndCoroutine()
        {
            // CrowBack makes the next load play the crow-back dialogue before the scene returns to
            // Usual.
            _sceneSave.sceneState = WFL_SceneState.CrowBack;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();

            yield return null;
            // The owl pet is unlocked and selected after the frame wait. The routes are then set
            // again, as InitLanding does at load.
            _petManager.UnlockAndSelect(PetName.Owl);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();
        }

        private void OnCrowBackDialogueStart()
        {
            _chu.Idle();
            _bro.Lock();
            _car.Init();
            _repairBox.Init();
            // The owl pet is already unlocked by this state, so the scene owl is hidden outright.
            _owl.Disable();
            _crow.Init(false);
            _zoneManager.LockZones();
            _dialogueHelper.OnCrowBack();
            // As in SetDefaultSettings, the door sound plays only when arriving from WFS.
            if (SceneName.WFS == _prevSceneName)
            {
                _audioHelper.PlayDoorClose();
            }
        }

        private void OnCrowBackDialogueEnd() => StartCoroutine(OnCrowBackDialogueEndCoroutine());

        private System.Collections.IEnumerator OnCrowBackDialogueEndCoroutine()
        {
            // This ends the owl chain; later loads take the ordinary setup unless the boss check
            // applies.
            _sceneSave.sceneState = WFL_SceneState.Usual;
            _chu.TurnToRight();
            _bro.Unlock();

            yield return null;
            _zoneManager.UnlockZones();
            _dialogueHelper.OnCrowBackEnd();
        }

        protected override void StartRace()
        {
            // Zones are locked and then disabled before the move to the race starts.
            _zoneManager.LockZones();
            _zoneManager.Disable();
            MoveToRace();
        }

        /// <summary>
        /// Confirming the task reminder opens the callboard instead of leaving; declining goes
        /// straight to the race.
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
            // When the car reports it is good to go, the base chooses between showing the reminder
            // and starting the race.
            ShowReminderOrStartRace();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            // The arrival pull handler is removed here too, because OnArrival subscribes it
            // outside Subscribe.
            LND_ChuManager.onArrivalPullEnd -= OnArrivalDialogueStart;
        }
    }
}
