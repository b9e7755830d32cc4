/*
 * Reports a vehicle to a callback on every physics step its body stays inside this box. On entry
 * the trigger records the vehicle and the exact collider that entered. Stay events from that
 * collider then invoke the callback set by Init. Init also returns the box collider to the caller.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

namespace LianasInternal
{
    public class LianasVehicleTrigger : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D _collider = default;

        private Action<BaseVehicleController> _onTrigger;
        private Collider2D _vehicleCollider;
        private BaseVehicleController _vehicle;

        public bool state
        {
            get
            {
                return _collider.enabled;
            }
            set
            {
                _collider.enabled = value;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(CompareTagConsts.kVehicleBody))
            {
                BodyTriggerController body = other.GetComponent<BodyTriggerController>();
                if (null != body)
                {
                    _vehicle = body.vehicle;
                    // Only this collider's stay events fire the callback, so other colliders of
                    // the same vehicle are ignored. The last body to enter replaces any earlier
                    // one.
                    _vehicleCollider = other;
                }
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            if (other == _vehicleCollider)
            {
                _onTrigger(_vehicle);
            }
        }

        public BoxCollider2D Init(Action<BaseVehicleController> onTrigger)
        {
            _onTrigger = onTrigger;

            return _collider;
        }
    }
}
