/*
 * Prefab component for a race pet that has two activities, one counting work and one timed,
 * coordinated by the nested ActivityHelper. RacePetController instantiates the pet and calls Init
 * once. Init caches the GameObject, lets the subclass set its preset and initialise, then hides
 * the object. Run shows the object again and calls RunInternal. ActivityHelper starts the work
 * activity with the preset's work budget. It starts the timed activity when the number of MakeWork
 * calls since the last Run equals workTillTimeRun. Cancel only sets a flag for subclasses to read.
 */
using System;
using UnityEngine;

namespace Race {
    public abstract class BaseRacePet : MonoBehaviour, IKeyValuePair<PetName, BaseRacePet> {
        protected bool _isRunning;
        protected bool _isCanceled;

        protected PetName _petName;

        protected GameObject _gameObject;

        protected ActivityHelper _activities;

        protected BaseRacePetPreset _basePreset;

        /// <summary>
        /// Each pet creates its own pair of controllers. They are reached through ActivityHelper,
        /// which reads these private fields of its owner.
        /// </summary>
        private TimePetActivityController _timeActivity = new TimePetActivityController();
        private WorkPetActivityController _workActivity = new WorkPetActivityController();

        private bool _isInited;

        public bool isRunning { get { return _isRunning; } }

        public PetName petName { get { return _petName; } }

        // IKeyValuePair
        public PetName key { get { return _petName; } }
        public BaseRacePet value { get { return this; } }

        protected BaseRacePet() {
            // Created in the constructor, so _activities exists before Awake or any other Unity
            // message.
            _activities = new ActivityHelper(this);
        }

        protected virtual void OnDestroy() {
        }

        public void Init(RacePetController petController) {
            if (_isInited) { return; }
            _isInited = true;

            _gameObject = gameObject;

            // The subclass sets _basePreset here, before InitInternal; ActivityHelper.Run and
            // TryRunTimeActivity later read it.
            SetBasePreset();

            InitInternal(petController);

            _gameObject.SetActive(false);
        }

        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        public void Run() {
            // A second Run while running is ignored. Nothing in this class sets _isRunning back to
            // false.
            if (_isRunning) { return; }

            _isRunning = true;
            _isCanceled = false;

            _gameObject.SetActive(true);

            RunInternal();
        }

        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        public virtual void Cancel() {
            _isCanceled = true;
        }

        protected abstract void SetBasePreset();

        protected abstract void InitInternal(RacePetController petController);

        protected abstract void RunInternal();

        protected class ActivityHelper {
            private BaseRacePet _owner;

            private int _doneWorkCount;

            public bool isAnyActivityRunning {
                get { return _owner._timeActivity.isActive || _owner._workActivity.isActive; }
            }

            public bool isEveryActivityRunning {
                get { return _owner._timeActivity.isActive && _owner._workActivity.isActive; }
            }

            public ActivityHelper(BaseRacePet owner) {
                _owner = owner;
            }

            public void Init(Action onDone) {
                _owner._workActivity.Init(onDone);
                _owner._timeActivity.Init(onDone);
            }

            public void Init(Action onWorkDone, Action onTimeDone) {
                _owner._workActivity.Init(onWorkDone);
                _owner._timeActivity.Init(onTimeDone);
            }

            public void Run() {
                // The count is reset before TryRunTimeActivity, so a workTillTimeRun of 0 starts
                // the timed activity at once.
                _doneWorkCount = 0;

                _owner._workActivity.Run(_owner._basePreset.maxActivityWork);

                TryRunTimeActivity();
            }

            public void Stop() {
                _owner._timeActivity.Stop();
                _owner._workActivity.Stop();
            }

            public void Pause() {
                _owner._timeActivity.Pause();
                _owner._workActivity.Pause();
            }

            public void Resume() {
                _owner._timeActivity.Resume();
                _owner._workActivity.Resume();
            }

            public void MakeWork() {
                _owner._workActivity.MakeWork();

                // The count rises even when the work activity is paused or inactive, because the
                // increment does not depend on WorkPetActivityController.MakeWork.
                _doneWorkCount++;

                TryRunTimeActivity();
            }

            private void TryRunTimeActivity() {
                BaseRacePetPreset preset = _owner._basePreset;

                // Equality fires only at that exact count. With workTillTimeRun 2: Run gives 0,
                // nothing; first MakeWork gives 1; second gives 2 and the timer starts; a third
                // gives 3, nothing.
                if (_doneWorkCount == preset.workTillTimeRun) {
                    _owner._timeActivity.Run(preset.maxActivityTime);
                }
            }
        }
    }
}
