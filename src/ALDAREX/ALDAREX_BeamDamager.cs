/*
 * Trigger collider that damages the vehicle at most once per activation: Init stores the hit
 * callback and starts with the collider off, the owner turns it on through state, and the first
 * entering collider tagged VehicleBody fires the callback and switches the collider off again.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace ALDAREX
{
    public class ALDAREX_BeamDamager : MonoBehaviour, IVehicleDamager
    {
        [SerializeField]
        private Collider2D _collider;
 
        private System.Action _onVehicleHit;

        public DamagerType damagerType { get { return DamagerType.FinalBeam; } }

        public DamagerGroup damagerGroup { get { return DamagerGroup.Single; } }

        Transform IVehicleDamager.transform { get { return base.transform; } }

        public bool state
        {
            get { return _collider.enabled; }
            set { _collider.enabled = value; }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.CompareTag("VehicleBody"))
            {
                _onVehicleHit.InvokeSafe();
                _collider.enabled = false;
            }
        }

        public void Init(System.Action onVehicleHit)
        {
            _onVehicleHit = onVehicleHit;
            _collider.enabled = false;
        }
    }
}
