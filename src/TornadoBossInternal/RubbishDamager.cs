/*
 * Hurt trigger on a rubbish obstacle: on first contact with a vehicle's bumper or body it disables
 * its own collider and reports the hit to the callback set by Init, with true only for a body hit.
 * The state property is switched by the owning obstacle to arm or disarm the trigger.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

namespace TornadoBossInternal
{
    public class RubbishDamager : MonoBehaviour, IVehicleDamager
    {
        [SerializeField] private DamagerTypeStableEnum _type;
        [SerializeField] private Collider2D _trigger;

        private Action<bool> _onVehicleHit;


        public void Init(Action<bool> onVehicleHit)
        {
            _onVehicleHit = onVehicleHit;
        }


        public DamagerType damagerType
        {
            get
            {
                // Converts the serialized stable enum to the runtime enum.
                return (DamagerType)(StableEnum<DamagerType>)_type;
            }
        }

        public DamagerGroup damagerGroup
        {
            get
            {
                return DamagerGroup.Single;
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


        Transform IVehicleDamager.transform
        {
            get
            {
                return transform;
            }
        }


        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Bumper"))
            {
                // Disabled before the callback so each arming gives at most one hit, until state
                // is set true again.
                _trigger.enabled = false;
                // A bumper hit reports false, which the obstacle treats as a smash without damage.
                _onVehicleHit.InvokeSafe(false);
            }
            else if (other.CompareTag("VehicleBody"))
            {
                _trigger.enabled = false;
                _onVehicleHit.InvokeSafe(true);
            }
        }
    }
}
