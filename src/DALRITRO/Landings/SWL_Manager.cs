/*
 * Runs the SW landing as a scene state machine that lives in the slot's save. InitLanding captures
 * the save and may promote the saved state to Girlfriend or BeforeBoss based on quest progress. It
 * then binds dialogue events to handlers and enters the setup for the current state. Dialogue-end
 * handlers advance the saved state (Arrival to Usual, Girlfriend to BeforeBoss, BeforeBoss to
 * Boss), reconfigure characters and dialogue servers, and unlock zones one frame later. When the
 * car is ready, the task reminder or the race follows. Unsubscribe removes every static and Chu
 * handler this class adds.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    [System.Serializable]
    public class SWL_SceneStateStableEnum : StableEnum<SWL_SceneState>
    {
        /// <summary>
        /// Lets a plain SWL_SceneState be converted into this wrapper by setting _value.
        /// </summary>
        public static implicit operator SWL_SceneStateStableEnum(SWL_SceneState value)
        {
            return new SWL_SceneStateStableEnum { _value = value };
        }
    }

    public class SWL_Manager : LND_Manager<SWL_Manager>
    {
        [Header("SWL")]
        [SerializeField] private SWL_ChuManager _chu;
        [SerializeField] private SWL_YetiManager _yeti;
        [SerializeField] private SWL_Yowie _yowie;
        [SerializeField] private SWL_ArrivalCarSpirit _arrivalCarSpirit;
        [SerializeField] private LND_CommonRepairBox _repairBox;
        [SerializeField] private LND_Callboard _callboard;
        [SerializeField] private SWL_WorldRouteHelper _routeHelper;
        [SerializeField] private SWL_DialogueServerHelper _dialogueHelper;
        [SerializeField] private SWL_DialogueEventContainer _eventContainer;
        [SerializeField] private SWL_AudioHelper _audioHelper;

        private SlotBiomeData.PersistentBiomeData.SW.Landing _sceneSave;

        /// <summary>
        /// Order matters here. CaptureSceneState reads the save captured just before it, and the
        /// dialogue events must be bound before SetSceneState enters a state that can start a
        /// dialogue.
        /// </summary>
        protected override void InitLanding()
        {
            base.InitLanding();

            CaptureSaveData();

            _chu.Init();
            _routeHelper.SetAll();

            CaptureSceneState();

            _bro.Init();
            InitDiaglogues();

            SetSceneState();
        }

        private void CaptureSaveData()
        {
            _sceneSave = _saveSlot.persistentBiomeData.sw.landing;
        }

        /// <summary>
        /// Each binding connects an SWL_EventName raised by the dialogue player to a handler. The
        /// handlers cover Chu's turns, zone locking, state advances at the end of a dialogue, the
        /// cricket sound and the Yeti's flower presentation.
        /// </summary>
        protected override void InitDiaglogues()
        {
            base.InitDiaglogues();

            LND_DialoguePlayer dialoguePlayer = _dialogueManager.player;

            _eventContainer.Bind(dialoguePlayer, SWL_EventName.ChuTurnToLeftAndTalk, _chu.TurnToLeftAndTalk);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.ChuTurnToLeft, _chu.TurnToLeft);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.LockScene, _zoneManager.LockZones);

            _eventContainer.Bind(dialoguePlayer, SWL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.ArrivalEnd, OnArrivalDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.GirlfriendEnd, OnGirlfriendEnd);

            _eventContainer.Bind(dialoguePlayer, SWL_EventName.PlayCricketSound, _audioHelper.PlayCricket);
            _eventContainer.Bind(dialoguePlayer, SWL_EventName.StopCricketSound, _audioHelper.StopCricket);

            _eventContainer.Bind(dialoguePlayer, SWL_EventName.PresentFlowers, _yeti.PresentFlowers);
        }

        /// <summary>
        /// True only when every General quest is complete and the girlfriend dialogue has not yet
        /// been played.
        /// </summary>
        private bool IsReadyForGirlfriendDialogue()
        {
            if (!_questManager.AreQuestsCompleted(QuestType.General))
            {
                return false;
            }

            bool girlfriendDialogueComplete = _sceneSave.girlfriendDialogueComplete;

            if (girlfriendDialogueComplete)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Promotes the saved state at load time. Girlfriend is checked before BeforeBoss. If
        /// neither applies, the saved state is left unchanged.
        /// </summary>
        private void CaptureSceneState()
        {
            if (IsReadyForGirlfriendDialogue())
            {
                _sceneSave.sceneState = SWL_SceneState.Girlfriend;
                return;
            }

            bool bossDialogueComplete = _sceneSave.bossDialogueComplete;

            if (IsReadyForBeforeBossDialogue(bossDialogueComplete))
            {
                _sceneSave.sceneState = SWL_SceneState.BeforeBoss;
                return;
            }
        }

        /// <summary>
        /// Any state without its own case, such as Usual, goes to OnUsual.
        /// </summary>
        private void SetSceneState()
        {
            SWL_SceneState sceneState = _sceneSave.sceneState.value;

            switch (sceneState)
            {
                case SWL_SceneState.Arrival:
                    OnArrival();
                    return;
                case SWL_SceneState.Girlfriend:
                    OnGirlfriend();
                    return;
                case SWL_SceneState.BeforeBoss:
                    OnBeforeBoss();
                    return;
                case SWL_SceneState.Boss:
                    OnBoss();
                    return;
                default:
                    OnUsual();
                    return;
            }
        }

        /// <summary>
        /// When returning from SWS, Chu is idle, the car and repair box start in their default
        /// state, and the door-close sound plays. From any other scene, Chu is pulling the car and
        /// the repair box waits.
        /// </summary>
        private void SetDefaultSettings()
        {
            _zoneManager.UnlockZones();

            SceneName prevSceneName = _prevSceneName;

            if (SceneName.SWS == prevSceneName)
            {
                _chu.Idle();
                _car.Init();
                _repairBox.Init();
                _audioHelper.PlayDoorClose();
                return;
            }

            _chu.Pull();
            _car.Init(LND_CarState.IsBeingPulled);
            _repairBox.Init(LND_RepairBoxState.Wait);
        }

        private void OnUsual()
        {
            SetDefaultSettings();

            _yeti.Sit(freely: true);

            _dialogueHelper.OnUsual();
        }

        /// <summary>
        /// The missed travel-book photos are prepared before the default setup, and unlocked later
        /// when the boss dialogue ends.
        /// </summary>
        private void OnBeforeBoss()
        {
            PrepareMissedTravelBookPhotosOnBeforeBoss();

            SetDefaultSettings();

            _yeti.Stay(freely: true);

            _yowie.Idle(freely: true);

            _dialogueHelper.OnBeforeBoss();
        }

        private void OnBeforeBossDialogueEnd()
        {
            StartCoroutine(OnBeforeBossDialogueEndCoroutine());
        }

        /// <summary>
        /// The state switches to Boss before anything else, so a later load is routed by
        /// SetSceneState to OnBoss. The side quest is cleared before the boss quest is selected.
        /// </summary>
        private IEnumerator OnBeforeBossDialogueEndCoroutine()
        {
            _sceneSave.sceneState = SWL_SceneState.Boss;

            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();
            UnlockMissedTravelBookPhotosOnBeforeBoss();

            _chu.TurnToRight();

            // Zones unlock, and the concert dialogue is set up, one frame after Chu begins
            // turning.
            yield return null;

            _zoneManager.UnlockZones();

            _dialogueHelper.OnBeforeConcert();
        }

        private void OnQuestClueDialogueEnd()
        {
            StartCoroutine(OnQuestClueDialogueEndCoroutine());
        }

        private IEnumerator OnQuestClueDialogueEndCoroutine()
        {
            // Zones unlock one frame after Chu begins turning right.
            _chu.TurnToRight();

            yield return null;

            _zoneManager.UnlockZones();
        }

        private void OnBoss()
        {
            SetDefaultSettings();

            _yeti.Stay(freely: true);

            _yowie.Idle(freely: true);

            _dialogueHelper.OnBeforeConcert();
        }

        /// <summary>
        /// With the ghost car, Chu walks in and the car spirit flies to the repair box, whose
        /// trigger later sets the car to being repaired. With any other car, Chu pulls the car in.
        /// In both cases, the end of Chu's entrance starts the arrival dialogue.
        /// </summary>
        private void OnArrival()
        {
            UnlockMissedTravelBookContentsOnArrival();

            _reminder.ResetSkipCount();

            _tamePetManager.DisappearInstantly();

            if (CarName.Ghost == _carName)
            {
                LND_BaseRepairBox.onTrigger += OnGhostCarRepairArrival;

                _chu.onArrivalWalkEnd += OnArrivalDialogueStart;
                _chu.ArriveWalk();

                _arrivalCarSpirit.FlyToRepairBox();
            }
            else
            {
                LND_ChuManager.onArrivalPullEnd += OnArrivalDialogueStart;

                _chu.ArrivePull();
                _car.Init(LND_CarState.IsBeingPulled);
            }
            
            // The bro and every zone stay locked for the whole arrival, until OnArrivalDialogueEnd
            // unlocks them.
            _bro.Lock();

            _yeti.Sit(freely: false);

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

        private IEnumerator OnArrivalDialogueEndCoroutine()
        {
            // Saving Usual first means a later load takes the OnUsual path.
            _sceneSave.sceneState = SWL_SceneState.Usual;

            UnlockNewShopItems();

            _chu.TurnFromLookToIdle();
            _bro.Unlock();

            _yeti.Sit(freely: true);

            // Only non-ghost cars are marked broken here. The ghost car's state comes from
            // OnGhostCarRepairArrival.
            if (CarName.Ghost != _carName)
            {
                _car.SetState(LND_CarState.IsBroken);
            }
            _repairBox.Init(LND_RepairBoxState.Repair);

            yield return null;

            // A random pet is unlocked and selected only if the player already has unlocked pets.
            if (_petManager.hasUnlockedPets)
            {
                _petManager.UnlockAndSelect(PetName.Random);
            }

            _routeHelper.SetAll();
            _zoneManager.UnlockZones();

            _dialogueHelper.OnArrivalEnd();

            _callboard.Open();
        }

        /// <summary>
        /// Locks zones and the bro, and places every character in a fixed pose without idle loops,
        /// for the girlfriend dialogue.
        /// </summary>
        private void OnGirlfriend()
        {
            _tamePetManager.DisappearInstantly();
            _zoneManager.LockZones();

            _chu.LookToLeft();
            _bro.Lock();

            _yeti.Stay(freely: false);

            _yowie.Idle(freely: false);

            _car.Init(LND_CarState.IsBroken);
            _repairBox.Init(LND_RepairBoxState.Repair);

            _dialogueHelper.OnGirlfriend();
        }

        private void OnGirlfriendEnd()
        {
            StartCoroutine(OnGirlfriendEndCoroutine());
        }

        private IEnumerator OnGirlfriendEndCoroutine()
        {
            // Setting girlfriendDialogueComplete makes IsReadyForGirlfriendDialogue return false
            // on later loads, so this dialogue plays only once.
            _sceneSave.sceneState = SWL_SceneState.BeforeBoss;
            _sceneSave.girlfriendDialogueComplete = true;

            _chu.TurnFromLookToIdle();
            _bro.Unlock();

            _yowie.Idle(freely: true);

            yield return null;

            _zoneManager.UnlockZones();

            _dialogueHelper.OnBeforeBoss();

            _tamePetManager.Appear();
        }

        /// <summary>
        /// Zones are locked and disabled before moving to the race, so the player cannot interact
        /// with them during the transition.
        /// </summary>
        protected override void StartRace()
        {
            _zoneManager.LockZones();
            _zoneManager.Disable();

            MoveToRace();
        }

        /// <summary>
        /// Confirming the reminder reopens the callboard. Declining it goes straight to the race.
        /// </summary>
        protected override void OnTaskReminderPopupConfirm()
        {
            _callboard.Open();
        }

        protected override void OnTaskReminderPopupDecline()
        {
            StartRace();
        }

        private void OnGhostCarRepairArrival()
        {
            // The handler removes itself, so it runs once per subscription in OnArrival.
            LND_BaseRepairBox.onTrigger -= OnGhostCarRepairArrival;

            _arrivalCarSpirit.Disable();

            _car.Init(LND_CarState.IsBeingRepaired);
            _repairBox.SetState(LND_RepairBoxState.Go);
        }

        private void OnCarGoodToGo()
        {
            ShowReminderOrStartRace();
        }

        /// <summary>
        /// The car's good-to-go event leads to ShowReminderOrStartRace for every scene state.
        /// </summary>
        protected override void Subscribe()
        {
            base.Subscribe();

            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        /// <summary>
        /// Also removes the arrival handlers in case the scene ends before they fire. The null
        /// check skips the Chu instance event when _chu is missing.
        /// </summary>
        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            LND_ChuManager.onArrivalPullEnd -= OnArrivalDialogueStart;
            LND_BaseRepairBox.onTrigger -= OnGhostCarRepairArrival;

            if (null != _chu)
            {
                _chu.onArrivalWalkEnd -= OnArrivalDialogueStart;
            }
        }
    }
}
