/*
 * An obstacle that raises a static event the first time a vehicle body enters its trigger, then
 * recycles itself. Spawning re-enables the collider, so a reused instance can fire again.
 */
namespace DDB {
    using DALRITRO.Utilities;
    using UnityEngine;
    using System;

    public class DDB_AttackTrigger : BaseObstacle {

        /// <summary>
        /// Static, so one subscription hears triggers from every instance.
        /// </summary>
        public static event Action onTrigger;

        [SerializeField]
        Collider2D _trigger;

        public override bool canGenerate => true;



        private void OnTriggerEnter2D( Collider2D other ) {
            if ( other.CompareTag( "VehicleBody" ) ) {
                _trigger.enabled = false; // Avoid double trigger.
                DelegateUtility.InvokeSafe( onTrigger );
                Recycle();
            }
        }

        public override void OnSpawn( Vector2 point ) {
            base.OnSpawn( point );
            _trigger.enabled = true; // Re-enabling trigger collider.
        }

        public override void OnPassTrigger( ObstaclePassTriggerState state ) {
        }
    }
}
