/*
 * Drives the KCL landing scene from a scene state kept in the persistent landing save. InitLanding
 * reads that save, may promote the state to BeforeBoss, binds dialogue events to handlers here and
 * to methods of scene objects, then dispatches to OnArrival, OnBeforeBoss, OnBoss or OnUsual.
 * Those handlers set up routes, zones, Chu, robot, car and repair box, mostly branching on whether
 * the previous scene was KCS. Dialogue-end handlers write the next state into the save so a later
 * load resumes from it. Arrival runs as a one-shot chain: Chu's walk end, then the car spirit
 * reaching the repair box, then the repair box trigger.
 */
using UnityEngine;
using System.Collections;
using BitStrap;
using DALRITRO.Landings;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_Manager : LND_Manager<KCL_Manager>
    {
        [SerializeField, Header("KCL")] KCL_ChuManager _chu = null;
        [SerializeField] KCL_RobotManager _robot = null;
        [SerializeField] KCL_XOBoardManager _xo = null;
        [SerializeField] KCL_KeleManager _kele = null;
        [SerializeField] KCL_Kettle _kettle = null;
        [SerializeField] KCL_CarSpirit _carSpirit = null;
        [SerializeField] KCL_ExplosionController _explosion = null;
        [SerializeField] KCL_WorldRouteHelper _routeHelper = null;
        [SerializeField] BaseBacklight _repairBoxBacklight = null;
        [SerializeField] LND_Callboard _callboard = null;
        [SerializeField] LND_BaseRepairBox _repairBox = null;
        [SerializeField] KCL_DialogueServerHelper _dialogueHelper = null;
        [SerializeField] KCL_DialogueEventContainer _eventContainer = null;
        [SerializeField] KCL_AudioHelper _audioHelper = null;
        /// <summary>
        /// Cached reference into the persistent save; every state read and write in this class goes
        /// through it.
        /// </summary>
        SlotBiomeData.PersistentBiomeData.KC.Landing _sceneSave = null;

        protected override void InitLanding()
        {
            base.InitLanding();
            // Must run before CaptureSceneState and SetSceneState, which both read _sceneSave.
            CaptureSaveData();
            _chu.Init();
            CaptureSceneState();
            _bro.Init();
            // Bindings are in place before SetSceneState runs the handlers that call
            // _dialogueHelper.
            InitDiaglogues();
            SetSceneState();
        }

        void CaptureSaveData()
        {
            _sceneSave = _saveSlot.persistentBiomeData.kc.landing;
        }

        /// <summary>
        /// Each Bind maps an event name on the dialogue player to a callback; several go straight
        /// to scene objects (zones, car spirit, car horn, kettle, Chu) with no manager logic
        /// between.
        /// </summary>
        protected override void InitDiaglogues()
        {
            base.InitDiaglogues();
            var player = _dialogueManager.player;
            _eventContainer.Bind(player, KCL_EventName.ArrivalEnd, OnArrivalDialogueEnd);       
            _eventContainer.Bind(player, KCL_EventName.RobotUnlockStart, OnRobotUnlockDialogueStart);
            _eventContainer.Bind(player, KCL_EventName.RobotUnlockEnd, OnRobotUnlockDialogueEnd);
            _eventContainer.Bind(player, KCL_EventName.BossEnd, OnBeforeBossDialogueEnd);
            _eventContainer.Bind(player, KCL_EventName.ChuTurnToLeftAndTalk, OnChuTurnToInterlocutorAndTalk);
            _eventContainer.Bind(player, KCL_EventName.ChuTurnToLeft, OnChuTurnToInterlocutor);
            _eventContainer.Bind(player, KCL_EventName.LockScene, _zoneManager.LockZones);
            _eventContainer.Bind(player, KCL_EventName.QuestClueEnd, OnQuestClueDialogueEnd);
            _eventContainer.Bind(player, KCL_EventName.CarSpiritMoveToChu, _carSpirit.MoveToChu);
            _eventContainer.Bind(player, KCL_EventName.CarSpiritMoveToBox, _carSpirit.MoveToRepairBox);
            _eventContainer.Bind(player, KCL_EventName.CarHorn, _car.Horn);
            _eventContainer.Bind(player, KCL_EventName.ChuMoveToKettle, _chu.MoveToKettle);
            _eventContainer.Bind(player, KCL_EventName.KettleLift, _kettle.Lift);
            _eventContainer.Bind(player, KCL_EventName.KettlePourOut, _kettle.PourOut);
            _eventContainer.Bind(player, KCL_EventName.ChuSauceParticles, _chu.PlaySauceParticles);
        }

        protected override void InitMailbox()
        {
            var mailbox = LND_MailboxManager.I;

            // Letters are received only when the previous scene's type is Race or its name is RMF;
            // in every case the mailbox and its flag controller are then initialised.
            if (SceneType.Race == _prevSceneType || SceneName.RMF == _prevSceneName)
            {
                mailbox.ReceiveLetters();
            }

            mailbox.InitMailbox();
            _mailboxFlagController.Init(mailbox);
        }

        /// <summary>
        /// Sets up the robot and _xo unless the robot pet is already available, in which case the
        /// robot is hidden and _xo is not initialised at all.
        /// </summary>
        void InitRobotAndXOState(bool afterShop)
        {
            var isRobotAvailable = _petManager.IsAvailable(PetName.Robot);

            if (isRobotAvailable)
            {
                _robot.Disable();
                return;
            }

            // _xo gets the inverse of afterShop, so true here when the previous scene was not KCS.
            _xo.Init(!afterShop);

            // Wait takes priority over Random and Last whenever the player can win on the next
            // move.
            if (_xo.CanPlayerWinOnNextMove())
            {
                _robot.Init(KCL_RobotState.Wait);
                return;
            }

            // Example: afterShop true and no winning move gives Last, replaying the robot's
            // recorded state; false gives Random.
            var roboState = afterShop ? KCL_RobotState.Last : KCL_RobotState.Random;
            _robot.Init(roboState);
        }

        /// <summary>
        /// Only ever promotes the state to BeforeBoss; it never moves it back, and the change is
        /// written into the save object.
        /// </summary>
        void CaptureSceneState()
        {
            if (IsReadyForBeforeBossDialogue(_sceneSave.bossDialogueComplete))
            {
                _sceneSave.sceneState.value = KCL_SceneState.BeforeBoss;
            }
        }

        void SetSceneState()
        {
            // The default branch covers Usual and any value not listed.
            switch (_sceneSave.sceneState.value)
            {
                case KCL_SceneState.Arrival: OnArrival(); break;
                case KCL_SceneState.BeforeBoss: OnBeforeBoss(); break;
                case KCL_SceneState.Boss: OnBoss(); break;
                default: OnUsual(); break;
            }
        }

        void OnUsual()
        {
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();

            switch (_prevSceneName)
            {
                // Previous scene KCS: Kele replays its last state, Chu idles, car and repair box
                // take their default init and the door-close sound plays.
                case SceneName.KCS:
                    _kele.PlayLastState();
                    InitRobotAndXOState(true);
                    _chu.Idle();
                    _car.Init();
                    _repairBox.Init();
                    _audioHelper.PlayDoorClose();
                    break;

                // Any other previous scene: Kele picks a random state, Chu pulls the car, which
                // starts as being pulled, and the repair box waits.
                default:
                    _kele.PlayRandomState();
                    InitRobotAndXOState(false);
                    _chu.Pull();
                    _car.Init(LND_CarState.IsBeingPulled);
                    _repairBox.Init(LND_RepairBoxState.Wait);
                    break;
            }

            _explosion.Init();
            _kettle.SetUsualState();
            _dialogueHelper.OnUsual();
        }

        void OnBeforeBoss()
        {
            // Photos are only prepared here; they are unlocked in the coroutine that follows the
            // boss dialogue.
            PrepareMissedTravelBookPhotosOnBeforeBoss();
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();

            switch (_prevSceneName)
            {
                case SceneName.KCS:
                    InitRobotAndXOState(true);
                    _chu.Idle();
                    _car.Init();
                    _repairBox.Init();
                    _audioHelper.PlayDoorClose();
                    break;

                default:
                    InitRobotAndXOState(false);
                    _chu.Pull();
                    _car.Init(LND_CarState.IsBeingPulled);
                    _repairBox.Init(LND_RepairBoxState.Wait);
                    break;
            }

            _kettle.Boil();
            _kele.PlayBeforeBossIdle();
            _dialogueHelper.OnBeforeBoss();
        }

        void OnBeforeBossDialogueEnd()
        {
            StartCoroutine(OnBeforeBossDialogueEndCoroutine());
        }

        IEnumerator OnBeforeBossDialogueEndCoroutine()
        {
            // Setting Boss first means the next load goes to OnBoss; the side quest is cleared
            // before the boss quest is selected.
            _sceneSave.sceneState.value = KCL_SceneState.Boss;
            _questManager.SelectSideQuest(null);
            _questManager.SelectBossQuest();
            UnlockMissedTravelBookPhotosOnBeforeBoss();

            _chu.TurnToRight();
            // Zones unlock one frame after Chu's turn has been started.
            yield return null;
            
            _zoneManager.UnlockZones();
        }

        void OnQuestClueDialogueEnd()
        {
            StartCoroutine(OnQuestClueDialogueEndCoroutine());
        }

        IEnumerator OnQuestClueDialogueEndCoroutine()
        {
            _chu.TurnToRight();
            yield return null;

            _zoneManager.UnlockZones();
        }

        /// <summary>
        /// Unlike the other states, neither robot nor _xo is initialised here; the robot and Kele
        /// are disabled instead.
        /// </summary>
        void OnBoss()
        {
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();

            switch (_prevSceneName)
            {
                case SceneName.KCS:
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

            _kettle.IdleTop();
            _robot.Disable();
            _kele.Disable();
        }

        void OnArrival()
        {
            UnlockMissedTravelBookContentsOnArrival();

            // When the car is not Ghost, new shop items are unlocked and Ghost gear is equipped;
            // when it already is, both are skipped.
            if (CarName.Ghost != _carName)
            {
                UnlockNewShopItems();
                _itemManager.EquipGearItem(CarName.Ghost);
            }

            _reminder.ResetSkipCount();
            _tamePetManager.DisappearInstantly();
            // Subscribed before Arrive so the handler is in place however soon the walk-end event
            // fires.
            _chu.onArrivalWalkEnd += OnChuArrivalWalkEnd;
            _chu.Arrive();
            _bro.Lock();
            _car.Init(LND_CarState.IsBroken);
            _car.DisableCar();
            // Robot set to Idle directly, bypassing InitRobotAndXOState and its pet availability
            // check.
            _robot.Init(KCL_RobotState.Idle);
            _xo.Init(true);
            _kele.PlayCutSceneIdle();
            // Only the repair box route is set and zones stay locked until the car spirit reaches
            // the box.
            _routeHelper.SetRepairBoxOnly();
            _zoneManager.LockZones();
            _audioHelper.PlayArrival();
        }

        void OnArrivalDialogueEnd()
        {
            StartCoroutine(OnArrivalDialogueEndCoroutine());    
        }

        IEnumerator OnArrivalDialogueEndCoroutine()
        {
            // State becomes Usual before anything else, so a later load takes the OnUsual path.
            _sceneSave.sceneState.value = KCL_SceneState.Usual;
            _chu.TurnFromLookToIdle();
            _bro.Unlock();
            yield return null;
            // Full routes are restored first, then the _xo cells are added on top.
            _routeHelper.SetAll();
            _routeHelper.SetWithXOCells();
            _zoneManager.UnlockZones();
            _dialogueHelper.OnArrivalEnd();
            _callboard.Open();
            // Brings back the tame pets hidden by DisappearInstantly in OnArrival.
            _tamePetManager.Appear();
        }

        /// <summary>
        /// Pairs with the end handler below: zones stay locked for the whole robot unlock dialogue.
        /// </summary>
        void OnRobotUnlockDialogueStart()
        {
            _zoneManager.LockZones();
        }

        void OnRobotUnlockDialogueEnd()
        {
            StartCoroutine(OnRobotUnlockDialogueEndCoroutine());   
        }

        IEnumerator OnRobotUnlockDialogueEndCoroutine()
        {
            _chu.TurnFromLookToIdle();
            yield return null;
            // Robot pet is unlocked one frame after Chu's turn, then routes and zones are
            // restored.
            _petManager.UnlockAndSelect(PetName.Robot);
            _routeHelper.SetAll();
            _zoneManager.UnlockZones();
        }

        protected override void StartRace()
        {
            // Zones are locked and disabled before MoveToRace leaves the scene.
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

        void OnCarGoodToGo()
        {
            ShowReminderOrStartRace();
        }

        void OnChuTurnToInterlocutor()
        {
            _chu.TurnToInterlocutor(_kele.transform, false);
        }

        void OnChuTurnToInterlocutorAndTalk()
        {
            _chu.TurnToInterlocutor(_kele.transform, true);
        }

        /// <summary>
        /// Arrival chain step one: removes itself so it runs once, arms step two, then starts the
        /// arrival dialogue.
        /// </summary>
        void OnChuArrivalWalkEnd()
        {
            _chu.onArrivalWalkEnd -= OnChuArrivalWalkEnd;
            _carSpirit.onRepairBoxReached += OnCarSpiritReachedRepairBox;
            _dialogueHelper.OnArrival();
        }

        /// <summary>
        /// Step two: arms the static repair box trigger, opens zones, highlights the repair box and
        /// switches it to Repair.
        /// </summary>
        void OnCarSpiritReachedRepairBox()
        {
            _carSpirit.onRepairBoxReached -= OnCarSpiritReachedRepairBox;
            LND_BaseRepairBox.onTrigger += OnRepairBoxTriggeredArrival;
            _zoneManager.UnlockZones();
            _zoneManager.ShowBacklight(ZoneName.World, _repairBoxBacklight);
            _repairBox.Init(LND_RepairBoxState.Repair);
        }

        /// <summary>
        /// Step three: removes itself from the static event, enables the car for repair and locks
        /// zones again.
        /// </summary>
        void OnRepairBoxTriggeredArrival()
        {
            LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggeredArrival;
            _car.EnableCar();
            _car.SetState(LND_CarState.IsBeingRepaired);
            _zoneManager.LockZones();
            _carSpirit.Disable();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            // Static event, so it must be removed in Unsubscribe to stop it calling a destroyed
            // manager.
            LND_CarManager.onGoodToGo += OnCarGoodToGo;
        }

        /// <summary>
        /// Removes every handler this class adds, including arrival-chain ones that may have
        /// removed themselves; removing an absent delegate from a C# event does nothing. The null
        /// checks use Unity's comparison, so destroyed components are skipped.
        /// </summary>
        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            LND_CarManager.onGoodToGo -= OnCarGoodToGo;
            LND_BaseRepairBox.onTrigger -= OnRepairBoxTriggeredArrival;

            if (null != _chu) {
                _chu.onArrivalWalkEnd -= OnChuArrivalWalkEnd;
            }

            if (null != _carSpirit)
            {
                _carSpirit.onRepairBoxReached -= OnCarSpiritReachedRepairBox;
            }
        }
    }
}
