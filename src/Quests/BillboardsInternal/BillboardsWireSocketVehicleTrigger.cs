/*
 * Trigger that runs the callback set by Init each time a collider tagged VehicleBody enters it.
 * state switches the collider, and with it these calls, on and off.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.BillboardsInternal
{
    public class BillboardsWireSocketVehicleTrigger : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger;

        private Action _onVehicleCallback;

        public Collider2D trigger { get { return _trigger; } }
        public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

        public void Init(Action onVehicleCallback)
        {
            _onVehicleCallback = onVehicleCallback;
        }


        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                _onVehicleCallback.InvokeSafe();
            }
        }
    }
}
