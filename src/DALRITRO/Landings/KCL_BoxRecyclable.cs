/*
 * Handles recycling the box: it tells the manager, disables its trigger collider and plays the
 * recycling animation.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_BoxRecyclable : MonoBehaviour
    {
        private readonly int kIsRecyclingTriggerHash = Animator.StringToHash("IsRecycling");
        [SerializeField] private Animator _animator;
        [SerializeField] private Collider2D _trigger;
        [SerializeField] private KCL_BoxManager _manager;

        public void OnRecycle()
        {
            _manager.OnRecycle();
            _trigger.enabled = false;
            _animator.SetTrigger(kIsRecyclingTriggerHash);
        }
    }
}
