/*
 * Animator wrapper: Activate switches it on by setting the IsActive bool, and Restore returns it
 * to the Inactive state.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.BillboardsInternal
{
    public class BillboardsTransformer : MonoBehaviour
    {
        static private readonly int kIsActiveBoolHash = Animator.StringToHash("IsActive");
        static private readonly int kInactiveStateHash = Animator.StringToHash("Inactive");

        [SerializeField] private Animator _animator;


        public void Activate()
        {
            _animator.SetBool(kIsActiveBoolHash, true);
        }

        public void Restore()
        {
            // The reset is skipped while the component or its object is disabled.
            if (isActiveAndEnabled)
            {
                _animator.PlayDefaults(kInactiveStateHash);
            }
        }
    }
}
