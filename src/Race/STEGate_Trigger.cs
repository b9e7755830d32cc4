/*
 * Decides from saved progress whether the stone-head gate can happen in this race, spawns its
 * controller inactive and drives it through three stages. A crash calls PrepareGameplay through
 * TriggerGate when the requirements and the crash cause allow it. The fall fail's prepare and run
 * events then call PrepareEvent and Run, but only after _isGateStarted is set. Both checks exclude
 * progress where the main quest is ST_Pants.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Race
{
    public class STEGate_Trigger : MonoBehaviour
    {
        /// <summary>
        /// Default counts of completed main quests; the minimum makes a fence crash start the gate,
        /// and the maximum makes any crash start it.
        /// </summary>
        private const int kDefaultMinRequiredCompletedQuestCount = 2;
        private const int kDefaultMaxRequiredCompletedQuestCount = 3;

        #region Vars

        [SerializeField]
        [Tooltip("If completedQuestCount is equal to this, the gate is triggered only when the crash was due to Fence obstacle.")]
        private int _minRequiredCompletedQuestCount = kDefaultMinRequiredCompletedQuestCount;

        [SerializeField]
        [Tooltip("If completedQuestCount is equal to this, the gate is triggered by the crash due to any obstacle.")]
        private int _maxRequiredCompletedQuestCount = kDefaultMaxRequiredCompletedQuestCount;

        [SerializeField]
        private STEGate_Controller _prefab;

        private bool _isSubscribed;
        private bool _isGateStarted;

        private BaseVehicleController _vehicle;
        private STEGate_Controller _controller;
        private RaceFailController _failController;

        /// <summary>
        /// True when the challenge is not complete, a main quest exists that is not ST_Pants, and
        /// the count is at least the minimum minus one; with the default of 2, a count of 1 already
        /// passes.
        /// </summary>
        public bool isPossible
        {
            get
            {
                var st = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.st;
                var challengeComplete = st.challenge.isComplete;

                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;
                var mainQuest = questManager.mainQuest;

                var mainQuestValid = mainQuest != null && QuestName.ST_Pants != mainQuest.questName;
                var questReady = !(questManager.completedMainQuestCount < _minRequiredCompletedQuestCount - 1);

                return !challengeComplete && mainQuestValid && questReady;
            }
        }

        /// <summary>
        /// Used at the crash: the count must reach the minimum itself, and a missing main quest is
        /// allowed here, unlike in isPossible.
        /// </summary>
        private bool isRequired
        {
            get
            {
                var st = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.st;

                var challengeComplete = st.challenge.isComplete;
                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

                var mainQuest = questManager.mainQuest;
                var mainQuestValid = mainQuest == null || QuestName.ST_Pants != mainQuest.questName;

                var questReady = !(questManager.completedMainQuestCount < _minRequiredCompletedQuestCount);

                return !challengeComplete && mainQuestValid && questReady;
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

            // Passing either check spawns and subscribes, so at one quest short the controller
            // exists but a crash cannot start the gate yet.
            if (isPossible || isRequired)
            {
                _failController = UnitySemiSingleton<BaseRaceManager>.I.failController;

                Spawn();
                Subscribe();
            }
        }
        /// <summary>
        /// The instance stays inactive until PositionSubscene activates it.
        /// </summary>
        private void Spawn()
        {
            _controller = Instantiate(_prefab);
            _controller.gameObject.SetActive(false);

            _controller.Init(_vehicle);
        }

        /// <summary>
        /// With the defaults of 2 and 3: at a count of 2, only a crash whose last damager is a
        /// fence vegetable starts the gate; at 3 or more, any crash does; below 2, isRequired fails
        /// first.
        /// </summary>
        private void OnVehicleStateChanged(VehicleState state)
        {
            if (VehicleState.Crashed != state || !isRequired)
            {
                return;
            }

            var hitDamager = _vehicle.lastHitDamager;
            var qm = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;

            if ((hitDamager != null && DamagerType.FenceVegetable == hitDamager.damagerType) || (qm.completedMainQuestCount >= _maxRequiredCompletedQuestCount))
            {
                TriggerGate();
            }
        }

        /// <summary>
        /// Ignores other fail types and fails before the gate started. The moment is the later of
        /// the slide's stop point and the right anchor x: with border 50, a stop at 58 gives 58,
        /// and a stop at 45 or invalid slide data gives 50.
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

        /// <summary>
        /// Marks the gate started so the fail handlers respond, and disables the switcher so the
        /// race cannot switch scenes on its own before the gate's own switch. Gameplay is then
        /// cleared from the camera's right anchor x.
        /// </summary>
        private void TriggerGate()
        {
            _isGateStarted = true;
            var manager = UnitySemiSingleton<BaseRaceManager>.I;

            manager.switcher.enabled = false;

            var camera = manager.camera;
            var border = camera.anchors[WunderCamera.Anchor.Right].x;

            _controller.PrepareGameplay(border);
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
