/*
 * Drives the deer's Animator through Look, Come and RunAway, each setting the trigger of the same
 * name by a hash computed once.
 */
namespace Race {
    using UnityEngine;

    public class NFE_Deer : MonoBehaviour {
        static readonly int kComeTriggerHash = Animator.StringToHash("Come");
        static readonly int kLookTriggerHash = Animator.StringToHash("Look");
        static readonly int kRunTriggerHash = Animator.StringToHash("Run");

        [SerializeField] Animator _animator;

        public void Look() {
            _animator.SetTrigger(kLookTriggerHash);
        }
        public void Come() {
            _animator.SetTrigger(kComeTriggerHash);
        }
        public void RunAway() {
            _animator.SetTrigger(kRunTriggerHash);
        }
    }
}
