/*
 * Reports vehicle contact for a hare: Init stores a callback, and each trigger entry by a collider
 * tagged VehicleBody invokes it while the collider is enabled, which state toggles directly.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Quests.HarePaintInternal
{
    public class HareVehicleTrigger : MonoBehaviour
    {
        public Collider2D trigger => _trigger;

        public bool state
        {
            get => _trigger.enabled;
            set => _trigger.enabled = value;
        }

        [SerializeField] private Collider2D _trigger;

        private Action _onVehicleCallback;

        public void Init(Action onVehicleCallback)
        {
            _onVehicleCallback = onVehicleCallback;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.CompareTag( "VehicleBody" ))
            {
                _onVehicleCallback.InvokeSafe();
            }
        }
    }
}
