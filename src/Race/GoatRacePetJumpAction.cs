/*
 * Jump action that stores a velocity at scheduling time and passes it to the supplied callback
 * when the base action fires.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race
{
    public class GoatRacePetJumpAction : BaseGoatRacePetAction
    {
        private readonly Action<Vector2> _action;
        private Vector2 _velocity;

        public GoatRacePetJumpAction(Action<Vector2> action)
        {
            _action = action;
        }

        public void Schedule(IdentityTriggerHit hit, Vector2 velocity, float distance = 0)
        {
            // Stored before scheduling so the velocity is in place by the time Check fires the
            // action.
            _velocity = velocity;
            base.Schedule(hit, distance);
        }

        protected override void DoAction()
        {
            _action.InvokeSafe(_velocity);
        }
    }
}
