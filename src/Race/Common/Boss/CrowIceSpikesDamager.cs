/*
 * A trigger collider that reports contact with an object tagged VehicleBody. state enables or
 * disables the collider. On a hit, the collider is disabled before the callback is invoked, so
 * later contacts are not reported until state is set to true again. Init stores the callback and
 * starts the damager disabled.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Common.Boss
{
    public class CrowIceSpikesDamager : MonoBehaviour, IVehicleDamager
    {

        [SerializeField]
        private Collider2D _collider = null;

        private System.Action _onVehicleHit = null;


        Transform IVehicleDamager.transform { get { return transform; } }
        public DamagerType damagerType { get { return DamagerType.CrowIceSpikes; } }
        public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }
        public bool state { get { return _collider.enabled; } set { _collider.enabled = value; } }


        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                state = false;
                _onVehicleHit.InvokeSafe();
            }
        }

        public void Init(System.Action onVehicleHit)
        {
            _onVehicleHit = onVehicleHit;
            state = false;
        }
    }
}
