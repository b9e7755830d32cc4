/*
 * Trigger that reports vehicles to the callback set by Init. When a collider tagged VehicleBody
 * that has a BodyTriggerController enters, that controller's vehicle is passed on. state turns the
 * collider on and off, so switching it off stops further reports.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System;

namespace Quests.BillboardsInternal
{
    public class BillboardsTransformerVehicleTrigger : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger;

        private Action<BaseVehicleController> _onVehicleCallback;

        public Collider2D trigger { get { return _trigger; } }
        public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

        public void Init(Action<BaseVehicleController> onVehicleCallback)
        {
            _onVehicleCallback = onVehicleCallback;
        }


        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                BodyTriggerController vehicleProxy = other.GetComponent<BodyTriggerController>();
                if (vehicleProxy != null)
                {
                    BaseVehicleController vehicle = vehicleProxy.vehicle;
                    _onVehicleCallback.InvokeSafe(vehicle);
                }
            }
        }
    }
}
