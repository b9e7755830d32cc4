/*
 * Drives a liana's Animator: Refresh puts it back in the Idle state through PlayDefaults, and Tear
 * fires the Tear trigger. The state hashes are computed once and shared by all instances.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace LianaRisingBoxInternal
{
    public class LianaRisingBoxLiana : MonoBehaviour
    {
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
        private static readonly int kTearTriggerHash = Animator.StringToHash("Tear");

        [SerializeField] private Animator _animator;

        public void Refresh()
        {
            _animator.PlayDefaults(kIdleStateHash);
        }

        public void Tear()
        {
            _animator.SetTrigger(kTearTriggerHash);
        }
    }
}
