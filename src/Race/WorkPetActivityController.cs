/*
 * Counts down a required number of work calls and invokes the owner's callback when the count
 * reaches zero.
 */
namespace Race {
    public class WorkPetActivityController : BasePetActivityController {
        private bool _isActive;

        private bool _isPaused;
        
        int _remainingWork;

        public override bool isActive { get { return _isActive; } }

        public override void Stop() {
            _isActive = false;
        }

        public override void Pause() {
            _isPaused = true;
        }

        public override void Resume() {
            _isPaused = false;
        }
        
        public void Run(int requiredWork) {
            _isPaused = false;
            _remainingWork = requiredWork;
            // Zero or negative required work leaves the activity inactive, so its callback never
            // fires.
            _isActive = _remainingWork > 0;
        }

        public void MakeWork() {
            // Calls made while paused or inactive are dropped, not counted. For example, Run(2)
            // needs two MakeWork calls made while unpaused.
            if (!_isActive || _isPaused) { return; }

            _remainingWork--;
            if (_remainingWork == 0) {
                _isActive = false;
                InformOwnerOnDone();
            }
        }
    }
}
