/*
 * Passes a speed value to the animator's Speed parameter, using a hash computed once for all
 * instances.
 */
namespace MIVOTRA.TrailerInternal {
    using UnityEngine;

    public class TrailerPassenger : MonoBehaviour {

        static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");

        [SerializeField]
        Animator _animator;

        public void UpdateAnimationSpeed( float speed ) {
            _animator.SetFloat( kSpeedFloatHash, speed );
        }

    }

}
