/*
 * Reports vehicle bodies entering a switchable trigger collider to a callback given in Init.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
    public class TornadoSuctionTrigger : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger = null;

        private Action _onVehicleEnter;

        /// <summary>
        /// Direct proxy for the collider's enabled flag; while off, no entries are reported.
        /// </summary>
        public bool state
        {
            get => _trigger.enabled;
            set => _trigger.enabled = value;
        }

        public void Init(Action onVehicleEnter)
        {
            _onVehicleEnter = onVehicleEnter;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                _onVehicleEnter.InvokeSafe();
            }
        }
    }
}
