/*
 * Forwards the first contact with a vehicle body to a callback given in Init. Other code can
 * switch the trigger collider on and off through state.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Obstacles.StalactitesInternal
{
    public class StalactiteVehicleTrigger : MonoBehaviour
    {
        [SerializeField]
        private Collider2D _trigger = null;

        private Action _onVehicleCallback;


        public Collider2D trigger => _trigger;

        /// <summary>
        /// Reads and writes the collider's enabled flag directly, so turning it off stops further
        /// vehicle callbacks.
        /// </summary>
        public bool state
        {
            get => _trigger.enabled;
            set => _trigger.enabled = value;
        }

        public void Init(Action onVehicleCallback)
        {
            _onVehicleCallback = onVehicleCallback;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                _onVehicleCallback.InvokeSafe();
            }
        }
    }
}
