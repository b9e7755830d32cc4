/*
 * A 2D trigger that passes the entering vehicle to a callback and then disables its own collider,
 * so it fires once until state is set true again. Init must set the callback before a vehicle
 * enters.
 */
using System;
using UnityEngine;

namespace ALDAREX {
    public class ALDAREX_LandslideVehicleTrigger : MonoBehaviour {
        #region Serialized
        [SerializeField]
        private BoxCollider2D _collider;
        #endregion

        private Action<BaseVehicleController> _onTrigger;

        public bool state {
            get { return _collider.enabled; }
            set { _collider.enabled = value; }
        }

        private void OnTriggerEnter2D(Collider2D other) {
            // Needs both the VehicleBody tag and a BodyTriggerController to find the vehicle.
            if (other.CompareTag("VehicleBody") == true) {
                var triggerController = other.GetComponent<BodyTriggerController>();

                if (null != triggerController) {
                    var vehicle = triggerController.vehicle;
                    
                    _onTrigger(vehicle);

                    state = false;
                }
            }
        }

        /// <summary>
        /// Returns the collider so callers can work with it directly.
        /// </summary>
        public BoxCollider2D Init(Action<BaseVehicleController> onTrigger) {
            _onTrigger = onTrigger;
            return _collider;
        }
    }
}
