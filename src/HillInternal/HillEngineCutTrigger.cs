/*
 * Cuts the engine of a vehicle whose body enters this trigger, passing the configured deceleration
 * time. It then disables the collider so the cut fires once, until state turns it back on.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace HillInternal
{
    public class HillEngineCutTrigger : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger = default;
        /// <summary>
        /// Seconds handed to CutEngine for the slowdown.
        /// </summary>
        [SerializeField] private float _decelerationDuration = 3.0f;

        public bool state
        {
            get { return _trigger.enabled; }
            set { _trigger.enabled = value; }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(CompareTagConsts.kVehicleBody))
            {
                BaseVehicleController vehicle = other.GetComponent<BodyTriggerController>().vehicle;
                vehicle.CutEngine(_decelerationDuration);
                _trigger.enabled = false;
            }
        }
    }
}
