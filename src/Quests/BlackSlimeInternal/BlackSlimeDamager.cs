/*
 * Vehicle damager of the permanent BlackSlime type, whose state is its collider's enabled flag.
 * The first collider tagged VehicleBody to enter switches the collider off. Later vehicle bodies
 * no longer trigger it until state is set true again.
 */
using UnityEngine;

namespace Quests.BlackSlimeInternal
{
    public class BlackSlimeDamager : MonoBehaviour, IVehicleDamager
    {
        [SerializeField] private Collider2D _collider;

        // IVehicleDamager implementation
		Transform IVehicleDamager.transform {get { return transform; } }
		public DamagerType damagerType { get { return DamagerType.BlackSlime; } }
		public DamagerGroup damagerGroup { get { return DamagerGroup.Permanent; } }
        public bool state
        {
            get { return _collider.enabled; }
            set { _collider.enabled = value; }
        }


        void OnTriggerEnter2D(Collider2D other)
        {
            // Урон наносится только корпусу машины
            if (other.CompareTag("VehicleBody"))
            {
                state = false;
            }
        }
    }
}
