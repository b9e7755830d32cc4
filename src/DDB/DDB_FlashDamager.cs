/*
 * A trigger collider that damages the vehicle during a flash unless the vehicle is covered.
 * Setting state to true moves the collider onto the vehicle and leaves it enabled only if no
 * TransparentFX collider overlaps its bounds; setting it to false disables it. A vehicle body
 * entering the trigger disables it and records the hit, which the flash controller reads later.
 */
namespace DDB {
    using DALRITRO.Utilities;
    using UnityEngine;

    public class DDB_FlashDamager : MonoBehaviour, IVehicleDamager {

        /// <summary>
        /// A shared static buffer; only the overlap count is used, so 8 slots are enough to detect
        /// cover.
        /// </summary>
        static Collider2D[] _overlaps = new Collider2D[ 8 ];

        [SerializeField]
        Collider2D _collider;

        Transform _transform;
        Transform _vehicleTransform;

        bool _isVehicleHit;

        public DamagerType damagerType => DamagerType.EyeFlash;
        public DamagerGroup damagerGroup => DamagerGroup.Single;

        public bool isVehicleHit => _isVehicleHit;

        public bool state {
            get {
                return _collider.enabled;
            }

            set {
                _isVehicleHit = false;
                if ( value ) {
                    if ( _vehicleTransform != null && _transform != null ) {
                        _transform.position = _vehicleTransform.position;
                        _collider.enabled = true;
                        // Enabled and synced first, so the collider's bounds reflect the new
                        // position before isCovered reads them.
                        Physics2D.SyncTransforms();
                        _collider.enabled = !isCovered;
                    }
                } else {
                    _collider.enabled = false;
                }
            }
        }

        bool isCovered {
            get {
                var bounds = _collider.bounds;
                var center = bounds.center;
                var size = bounds.size;
                var overlapsCount = Physics2D.OverlapBoxNonAlloc( center, size, 0f, _overlaps, SmartTagsAndLayers.Layers.TransparentFX.Mask );
                return overlapsCount > 0;
            }
        }



        #region Events

        private void OnTriggerEnter2D( Collider2D other ) {
            if ( other.CompareTag( "VehicleBody" ) ) {
                // state is set first because its setter clears the hit flag; setting the flag
                // afterwards keeps it true.
                state = false;
                _isVehicleHit = true;
            }
        }
        #endregion Events

        public void Init( BaseVehicleController vehicle ) {
            _transform = transform;
            _vehicleTransform = vehicle.transform;

            state = false;
        }

        #region IVehicleDamager
        Transform IVehicleDamager.transform => this.transform;
        #endregion IVehicleDamager
    }

}
