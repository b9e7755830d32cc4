/*
 * Thrust action that invokes the supplied parameterless callback once the base action fires at its
 * scheduled x-position.
 */
using System;
using DALRITRO.Utilities;

namespace Race
{
    public class GoatRacePetThrustAction : BaseGoatRacePetAction
    {
        private readonly Action _action;

        public GoatRacePetThrustAction(Action action)
        {
            _action = action;
        }

        public void Schedule(IdentityTriggerHit hit, float distance = 0)
        {
            base.Schedule(hit, distance);
        }

        protected override void DoAction()
        {
            _action.InvokeSafe();
        }
    }
}
