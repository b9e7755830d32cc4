/*
 * Fires the callback set by Init the first time a vehicle body enters, then disables the collider.
 * It stays silent until state, or the collider exposed through trigger, is enabled again.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

namespace PiranhasInternal
{
    public class PiranhasVehicleTrigger : MonoBehaviour
    {
        /// <summary>
        /// Exposed read-only through trigger and toggled through state.
        /// </summary>
        [SerializeField] private Collider2D _trigger;

        private Action _onVehicleCallback;

        public Collider2D trigger
        {
            get
            {
                return _trigger;
            }
        }

        public bool state
        {
            get
            {
                return _trigger.enabled;
            }
            set
            {
                _trigger.enabled = value;
            }
        }

        public void Init(Action onVehicleCallback)
        {
            _onVehicleCallback = onVehicleCallback;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(CompareTagConsts.kVehicleBody))
            {
                DelegateUtility.InvokeSafe(_onVehicleCallback);
                _trigger.enabled = false;
            }
        }
    }
}
