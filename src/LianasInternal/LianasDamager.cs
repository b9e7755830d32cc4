/*
 * Presents a lianas obstacle as a permanent vehicle damager whose active state is its collider's
 * enabled flag. The first vehicle body that enters the trigger switches it off until state is set
 * again.
 */
using UnityEngine;

namespace LianasInternal
{
    public class LianasDamager : MonoBehaviour, IVehicleDamager
    {
        [SerializeField] private Collider2D _collider = default;

        #region IVehicleDamager implementation

        public DamagerType damagerType
        {
            get { return DamagerType.Lianas; }
        }

        public DamagerGroup damagerGroup
        {
            get { return DamagerGroup.Permanent; }
        }

        public bool state
        {
            get
            {
                return _collider.enabled;
            }
            set
            {
                _collider.enabled = value;
            }
        }

        /// <summary>
        /// Explicit implementation, so the interface's transform resolves to this component's own
        /// Transform.
        /// </summary>
        Transform IVehicleDamager.transform
        {
            get { return transform; }
        }

        #endregion

        #region Trigger2D

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(CompareTagConsts.kVehicleBody))
            {
                state = false;
            }
        }

        #endregion
    }
}
