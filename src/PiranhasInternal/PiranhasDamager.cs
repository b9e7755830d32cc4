/*
 * Vehicle damager for piranhas: a single trigger collider that switches itself off the first time
 * a collider tagged VehicleBody enters it, then plays an optional vibration preset.
 */
using UnityEngine;

namespace PiranhasInternal
{
    public class PiranhasDamager : MonoBehaviour, IVehicleDamager
    {
        [SerializeField]
        Collider2D              _collider;

        [SerializeField]
        BaseVibrationPreset     _vibrationPreset;


        #region IVehicleDamager

        public DamagerType        damagerType
        {
            get { return DamagerType.Piranhas; }
        }
        Transform                 IVehicleDamager.transform
        {
            get { return transform; }
        }
        public DamagerGroup       damagerGroup
        {
            get { return DamagerGroup.Single; }
        }

        /// <summary>
        /// state maps straight onto the collider's enabled flag, so setting it to true re-arms the
        /// damager after a hit has turned it off.
        /// </summary>
        public bool   state
        {
            get { return _collider.enabled; }
            set { _collider.enabled = value; }
        }

        #endregion


        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("VehicleBody"))
            {
                _collider.enabled = false;
                Vibrate();
            }
        }


        private void Vibrate()
        {
            // When no preset is assigned, the hit still disables the collider and vibration is
            // simply skipped.
            if (null != _vibrationPreset)
            {
                VibrationHelper.Vibrate(_vibrationPreset, true);
            }
        }
    }
}
