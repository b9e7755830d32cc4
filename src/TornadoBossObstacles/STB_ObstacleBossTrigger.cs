/*
 * Reports contacts tagged as the tornado boss hit trigger to a callback and exposes its box so
 * owners can resize it.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossObstacles
{
    public class STB_ObstacleBossTrigger : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D _trigger = null;

        private Action _onHit;

        public BoxCollider2D trigger => _trigger;

        /// <summary>
        /// Enabling the collider arms the trigger; disabling it stops further callbacks.
        /// </summary>
        public bool state
        {
            get => _trigger.enabled;
            set => _trigger.enabled = value;
        }


        public void Init(Action onHit)
        {
            _onHit = onHit;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("TornadoBossHitTrigger"))
            {
                _onHit.InvokeSafe();
            }
        }
    }
}
