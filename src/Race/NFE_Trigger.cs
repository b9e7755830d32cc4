/*
 * Decides from the saved challenge state and the completed main quest count whether the deer
 * encounter belongs in this race. If it does, it spawns an inactive NFE_Controller and listens to
 * the vehicle and the fail controller. A crash while the encounter is required starts the
 * challenge, disables the scene switcher and prepares gameplay at the camera's right anchor. For a
 * basic crash, the fail controller's prepare and run steps then prepare and run the event.
 */
namespace Race {
    using UnityEngine;
    using DALRITRO.Utilities;

    public class NFE_Trigger : MonoBehaviour {
        /// <summary>
        /// Main quests needed for each encounter to be possible; one more makes it required.
        /// </summary>
        const int kFirstEncounterQuestCount = 1;
        const int kSecondEncounterQuestCount = 2;

        [SerializeField] SpriteRenderer _ambience;
        [SerializeField] NFE_Controller _prefab;

        bool _isSubscribed;
        bool _isChallengeStarted;

        BaseVehicleController _vehicle;
        NFE_Controller _controller;

        RaceFailController _failController;

        public SpriteRenderer ambience {
            get { return _ambience; }
        }
        /// <summary>
        /// True when the state is First with at least 1 completed main quest, or Second with at
        /// least 2. In both cases a current main quest must also exist.
        /// </summary>
        public bool isPossible {
            get {
                var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state;
                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;
                switch (state) {
                    case NFE_Helper.State.First:
                        return questManager.completedMainQuestCount >= kFirstEncounterQuestCount
                            && null != questManager.mainQuest;
                    case NFE_Helper.State.Second:
                        return questManager.completedMainQuestCount >= kSecondEncounterQuestCount
                            && null != questManager.mainQuest;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Needs one more completed quest than isPossible and no current main quest: 2 for First
        /// and 3 for Second.
        /// </summary>
        bool isRequired {
            get {
                var state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state;
                var questManager = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I;
                switch (state) {
                    case NFE_Helper.State.First:
                        return questManager.completedMainQuestCount >= kFirstEncounterQuestCount + 1;
                    case NFE_Helper.State.Second:
                        return questManager.completedMainQuestCount >= kSecondEncounterQuestCount + 1;
                    default:
                        return false;
                }
            }
        }
        void OnDestroy() {
            Unsubscribe();
        }
        public void Init(BaseVehicleController vehicle) {
            _vehicle = vehicle;

            // Spawning happens when either condition holds, but OnVehicleStateChanged starts the
            // challenge only if isRequired holds at crash time.
            if (isPossible || isRequired) {
                _failController = UnitySemiSingleton<BaseRaceManager>.I.failController;

                Spawn();
                Subscribe();
            }
        }
        void Spawn() {
            _controller = Instantiate(_prefab);
            // The controller stays inactive until PrepareSubscene activates it.
            _controller.gameObject.SetActive(false);
            _controller.Init(this, _vehicle);
        }
        void OnVehicleStateChanged(VehicleState state) {
            if (VehicleState.Crashed == state && isRequired) {
                _isChallengeStarted = true;
                var manager = UnitySemiSingleton<BaseRaceManager>.I;
                manager.switcher.enabled = false;
                var anchor = manager.camera.anchors[WunderCamera.Anchor.Right];
                _controller.PrepareGameplay(anchor.x);
            }
        }
        void OnFailPrepare(FailType type) {
            if (_isChallengeStarted && FailType.BasicCrash == type) {
                var manager = UnitySemiSingleton<BaseRaceManager>.I;
                var slideData = manager.vehicle.chuDriver.crashController.slideData;
                var anchor = manager.camera.anchors[WunderCamera.Anchor.Right];
                // Uses the later of the slide's stop moment and the right anchor. For example, a
                // stop at 120 with the anchor at 115 gives 120, while a stop at 110 gives 115;
                // invalid slide data gives the anchor.
                var moment = slideData.isValid ? Mathf.Max(slideData.stopMoment, anchor.x) : anchor.x;
                _controller.PrepareEvent(moment);
            }
        }
        void OnFailRun(FailType type) {
            if (_isChallengeStarted && FailType.BasicCrash == type) {
                // Disables the fail controller before handing control to the encounter's Run.
                _failController.enabled = false;
                _controller.Run();
            }
        }
        void Subscribe() {
            _isSubscribed = true;
            _failController.onPrepare += OnFailPrepare;
            _failController.onRun += OnFailRun;
            _vehicle.onStateChanged += OnVehicleStateChanged;
        }
        void Unsubscribe() {
            // _isSubscribed prevents removing handlers twice or without Init having subscribed.
            // The removals are skipped once the race manager singleton is destroyed.
            if (_isSubscribed && !UnityAutoSingleton<BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed) {
                _isSubscribed = false;
                _failController.onPrepare -= OnFailPrepare;
                _failController.onRun -= OnFailRun;
                _vehicle.onStateChanged -= OnVehicleStateChanged;
            }
        }
    }
}
