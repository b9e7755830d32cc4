/*
 * Decides from saved progress whether the gate can happen in this race and, if it can, spawns the
 * gate controller inactive and drives it through three stages. A crash calls PrepareGameplay once
 * the quest requirement is met. The fall fail's prepare and run events then call PrepareEvent and
 * Run, but only after that crash has set _isGateStarted. The scene switcher and the fail
 * controller are turned off along the way, so the gate runs in place of the normal fail flow.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Race
{
    public class GFEGate_Trigger : MonoBehaviour
    {
        /// <summary>
        /// Default number of completed main quests a crash needs before it starts the gate.
        /// </summary>
        private const int kDefaultRequiredCompletedQuestCount = 3;

        #region Vars

        [SerializeField]
        private int _requiredCompletedQuestCount = kDefaultRequiredCompletedQuestCount;

        [SerializeField]
        private GFEGate_Controller _prefab;

        private bool _isSubscribed;
        private bool _isGateStarted;

        private BaseVehicleController _vehicle;
        private GFEGate_Controller _controller;
        private RaceFailController _failController;

        /// <summary>
        /// True when the challenge is not complete, a main quest exists and at most one more
        /// completed quest is needed; with the default of 3, a count of 2 already passes.
        /// </summary>
        public bool isPossible
        {
            get
            {
                var st = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.gf;

                var challengeComplete = st.challenge.isComplete;
                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;
                var mainQuest = questManager.mainQuest;

                var questReady = !(questManager.completedMainQuestCount < _requiredCompletedQuestCount - 1);

                return !challengeComplete && mainQuest != null && questReady;
            }
        }
        /// <summary>
        /// Stricter check used at the crash: the full count must be reached, but no main quest is
        /// needed. With the default of 3, a count of 2 gives false here.
        /// </summary>
        private bool isRequired
        {
            get
            {
                var st = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.gf;

                var challengeComplete = st.challenge.isComplete;
                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

                var questReady = !(questManager.completedMainQuestCount < _requiredCompletedQuestCount);

                return !challengeComplete && questReady;
            }
        }

        #endregion
        #region Logic

        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init(BaseVehicleController vehicle)
        {
            _vehicle = vehicle;

            // Passing either check is enough to spawn and subscribe, so at one quest short the
            // controller exists, but a crash starts nothing until isRequired holds.
            if (isPossible || isRequired)
            {
                _failController = UnitySemiSingleton<BaseRaceManager>.I.failController;

                Spawn();
                Subscribe();
            }
        }
        /// <summary>
        /// The instance stays inactive until PositionSubscene activates it, yet it is wired to the
        /// vehicle right away.
        /// </summary>
        private void Spawn()
        {
            _controller = Instantiate(_prefab);
            _controller.gameObject.SetActive(false);

            _controller.Init(_vehicle);
        }

        /// <summary>
        /// Only a crash while the requirement holds starts the gate. Disabling the switcher keeps
        /// the race from switching scenes on its own, and clearing begins at the x of the camera's
        /// right anchor.
        /// </summary>
        private void OnVehicleStateChanged(VehicleState state)
        {
            if (VehicleState.Crashed != state || !isRequired)
            {
                return;
            }

            _isGateStarted = true;
            var manager = UnitySemiSingleton<BaseRaceManager>.I;

            manager.switcher.enabled = false;

            var camera = manager.camera;
            var border = camera.anchors[WunderCamera.Anchor.Right].x;

            _controller.PrepareGameplay(border);
        }

        /// <summary>
        /// Ignores fails other than a fall and any fail before the gate started. The event moment
        /// is the later of the slide's stop point and the right anchor x: with border 50, a stop at
        /// 58 gives 58, a stop at 45 gives 50, and invalid slide data gives 50.
        /// </summary>
        private void OnFailPrepare(FailType type)
        {
            if (!_isGateStarted || FailType.Fall != type)
            {
                return;
            }

            var manager = UnitySemiSingleton<BaseRaceManager>.I;

            var data = manager.vehicle.chuDriver.crashController.slideData;
            var camera = manager.camera;

            var border = camera.anchors[WunderCamera.Anchor.Right].x;
            var moment = data.isValid ? Mathf.Max(data.stopMoment, border) : border;

            _controller.PrepareEvent(moment);
        }

        private void OnFailRun(FailType type)
        {
            if (!_isGateStarted || FailType.Fall != type)
            {
                return;
            }

            // The fail controller is disabled before the gate runs, so it no longer acts on this
            // fail.
            _failController.enabled = false;
            _controller.Run();
        }

        #endregion
        #region Subscription

        private void Subscribe()
        {
            _isSubscribed = true;

            _failController.onPrepare += OnFailPrepare;
            _failController.onRun += OnFailRun;
            _vehicle.onStateChanged += OnVehicleStateChanged;
        }
        private void Unsubscribe()
        {
            // Skipped when nothing was subscribed or when the race manager is reported destroyed;
            // in either case the fail controller and vehicle are left untouched.
            if (!_isSubscribed || UnityAutoSingleton<BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed) 
            {
                return;
            }

            _isSubscribed = false;

            _failController.onPrepare -= OnFailPrepare;
            _failController.onRun -= OnFailRun;
            _vehicle.onStateChanged -= OnVehicleStateChanged;
        }

        #endregion
    }
}
