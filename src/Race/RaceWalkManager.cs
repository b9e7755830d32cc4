/*
 * WalkManager for race characters. It forwards walk-to requests to an optional
 * RaceAutoPhysWalkController and exposes the Rigidbody2D body type of the attached RaceWalkWorker.
 * The constructor turns off initialization on Awake. InitInternal fetches the worker, and bodyType
 * needs it.
 */
using System;
using UnityEngine;

namespace Race {
    public class RaceWalkManager : WalkManager {
        [SerializeField, Optional]
        protected RaceAutoPhysWalkController _autoWalkController;

        private RaceWalkWorker _worker;

        public BaseWalkController.Wait wait {
            get {
                return _autoWalkController != null ? _autoWalkController.wait : null;
            }
        }

        public RigidbodyType2D bodyType {
            get { return _worker.bodyType; }
            set { _worker.bodyType = value; }
        }

        protected RaceWalkManager() {
            _initOnAwake = false;
        }

        public void Unlock() {
            base.Unlock();
            // After unlocking, the body is switched to Dynamic so that physics moves it.
            bodyType = RigidbodyType2D.Dynamic;
        }

        public void WalkTo(float xPosition, Action onStop = null) {
            // Without an auto walk controller the request is ignored and onStop is never invoked.
            if (_autoWalkController != null) {
                _autoWalkController.WalkTo(xPosition, onStop);
            }
        }

        public void WalkTo(Transform point, Action onStop = null) {
            if (_autoWalkController != null) {
                _autoWalkController.WalkTo(point, onStop);
            }
        }

        protected override void InitInternal() {
            base.InitInternal();

            _worker = GetComponent<RaceWalkWorker>();
        }
    }
}
