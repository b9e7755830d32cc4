/*
 * Restarts a vehicle's engine when its body leaves this trigger, acting on exit rather than entry.
 * It then disables the collider so only the first exit counts, until state re-enables it.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace HillInternal
{
    public class HillEngineRestartTrigger : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger = default;

        public bool state
        {
            get { return _trigger.enabled; }
            set { _trigger.enabled = value; }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag(CompareTagConsts.kVehicleBody))
            {
                BaseVehicleController vehicle = other.GetComponent<BodyTriggerController>().vehicle;
                vehicle.RestartEngine();
                _trigger.enabled = false;
            }
        }
    }
}
