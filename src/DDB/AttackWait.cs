/*
 * Lets a coroutine yield until the attack it wraps stops reporting that it is running.
 */
namespace DDB {
    using UnityEngine;

    public class AttackWait : CustomYieldInstruction {

        private IAttack _owner;

        public AttackWait( IAttack owner ) {
            _owner = owner;
        }

        public override bool keepWaiting => _owner.isRunning;
    }
}
