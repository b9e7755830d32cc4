/*
 * Base for pet activities. Subclasses report whether they are active and support stop, pause and
 * resume. They call InformOwnerOnDone to invoke the callback that Init stored, so Init must run
 * first.
 */
using System;

namespace Race {
    public abstract class BasePetActivityController {
        private Action _onDone;

        public abstract bool isActive { get; }

        public abstract void Stop();

        public abstract void Pause();

        public abstract void Resume();

        public virtual void Init(Action onDone) {
            _onDone = onDone;
        }

        protected void InformOwnerOnDone() {
            _onDone();
        }
    }
}
