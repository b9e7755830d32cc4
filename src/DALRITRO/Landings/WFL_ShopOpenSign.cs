/*
 * Swings the shop sign by firing its animator trigger each time the sign gets a kick event.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_ShopOpenSign : MonoBehaviour
    {
        [SerializeField] private Animator _animator;

        // animations

        private static readonly int kIsSwinningTriggerHash    = Animator.StringToHash("IsSwinning");

        private void Swing()
        {
            // The trigger uses a hash computed once and shared by all instances.
            _animator.SetTrigger(kIsSwinningTriggerHash);
        }

        // events

        public void OnKickEvent()
        {
            Swing();
        }
    }
}
