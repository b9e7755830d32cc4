/*
 * Drives a yowie's animator. Other code calls Disturb to fire the disturb trigger, and a vehicle
 * body entering its 2D trigger makes it glance.
 */
using UnityEngine;

namespace Quests
{
    public class GirlfriendQuestYowie : MonoBehaviour
    {
        /// <summary>
        /// The parameter hashes are computed once, so SetTrigger skips string lookups on each call.
        /// </summary>
        private static readonly int kDisturbTriggerHash = Animator.StringToHash("IsDisturbing");
        private static readonly int kGlanceTriggerHash = Animator.StringToHash("IsGlancing");

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private Collider2D _vehicleTrigger;

        public void Disturb()
        {
            _animator.SetTrigger(kDisturbTriggerHash);
        }

        private void Glance()
        {
            _animator.SetTrigger(kGlanceTriggerHash);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.CompareTag("VehicleBody"))
            {
                Glance();
            }
        }
    }
}
