/*
 * Timed pet activity built on a CooldownTimer; the timer's onDone unsubscribes from the mirage and
 * calls the owner's callback. Run starts the timer only for a positive duration and only when the
 * timer is idle. It subscribes to the mirage controller's run and end events when that
 * controller's trigger is possible. If a mirage is already running, the timer starts paused.
 */
namespace Race {
    public class TimePetActivityController : BasePetActivityController {
        private bool _isSubscribed;

        private CooldownTimer _timer = new CooldownTimer();

        public override bool isActive { get { return _timer.isRunning; } }

        public TimePetActivityController() {
            _timer.onDone += OnDone;
        }

        public override void Stop() {
            // Stopping an idle timer does nothing, and it does not unsubscribe either.
            if (!_timer.isRunning) { return; }

            Unsubscribe();
            _timer.Stop();
        }

        public override void Pause() {
            _timer.Pause();
        }

        public override void Resume() {
            _timer.Resume();
        }

        public void Run(float duration) {
            //NOTE: duration <= 0f -> do nothing

            if (duration <= 0f || _timer.isRunning) { return; }

            Subscribe();
            _timer.Run(duration);

            Mirage.BaseMirageController mirage = BaseRaceManager.I.mirageController;
            if (mirage != null && mirage.isRunning) {
                _timer.Pause();
            }
        }

        private void OnDone() {
            Unsubscribe();

            InformOwnerOnDone();
        }

        private void OnMirageRun() {
            _timer.Pause();
        }

        private void OnMirageEnd() {
            _timer.Resume();
        }

        private void Subscribe() {
            Mirage.BaseMirageController mirage = BaseRaceManager.I.mirageController;
            // _isSubscribed records that the handlers were attached, so Unsubscribe removes them
            // only in that case.
            if (mirage != null && mirage.trigger.isPossible) {
                _isSubscribed = true;

                mirage.onRun += OnMirageRun;
                mirage.onEnd += OnMirageEnd;
            }
        }

        private void Unsubscribe() {
            // Skips the manager lookup once BaseRaceManager has been destroyed.
            if (!BaseRaceManager.isDestroyed) {
                Mirage.BaseMirageController mirage = BaseRaceManager.I.mirageController;
                if (mirage != null && _isSubscribed) {
                    _isSubscribed = false;

                    mirage.onRun -= OnMirageRun;
                    mirage.onEnd -= OnMirageEnd;
                }
            }
        }
    }
}
