/*
 * Schedules a one-shot action against a trigger identity and an x-position: a subclass calls
 * Schedule with a hit, and the owner polls Check with the current x each frame. Once that x
 * reaches the stored moment while the identity is still active and enabled, the action clears
 * itself and runs DoAction exactly once.
 */
using UnityEngine;

namespace Race
{
    public abstract class BaseGoatRacePetAction
    {
        public enum State
        {
            Inactive,
            Awaiting,
            Ready
        }

        private IdentityTrigger _identity;
        private float _moment;

        public IdentityTrigger identity { get { return _identity; } }

        public virtual void Reset()
        {
            _identity = null;
            _moment = 0;
        }

        public void Check(float moment)
        {
            if (GetState(moment) == State.Ready)
            {
                // Clearing before DoAction lets DoAction schedule again without its new schedule
                // being wiped.
                Reset();
                DoAction();
            }
        }

        public State GetState(float moment)
        {
            if (!_identity || !_identity.isActiveAndEnabled)
            {
                return State.Inactive;
            }

            if (moment >= _moment)
            {
                return State.Ready;
            }

            return State.Awaiting;
        }

        protected void Schedule(IdentityTriggerHit hit, float distance = 0)
        {
            if (hit)
            {
                _identity = hit.identity;
                // Example: a hit at x = 10 with distance 0.25 becomes ready at 9.75.
                _moment = hit.hit.point.x - distance;
            }
            else
            {
                _moment = 0;
                _identity = null;
            }
        }

        protected abstract void DoAction();

        public static implicit operator bool(BaseGoatRacePetAction action)
        {
            return (action._identity != null);
        }
    }
}
