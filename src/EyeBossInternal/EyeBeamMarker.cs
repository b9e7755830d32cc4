/*
 * Places a marker at a given point's local position, then plays the animator's pulse state on it.
 */
using UnityEngine;

namespace EyeBossInternal
{
    public class EyeBeamMarker : MonoBehaviour
    {
        private static readonly int kPulseStateHash = Animator.StringToHash("Pulse");

        [SerializeField]
        private Animator _animator;

        private Transform _transform;

        private void Awake()
        {
            _transform = transform;
        }

        public void Show(Transform point)
        {
            // The local coordinates are copied as they are, so the marker lands over the point
            // only if both share the same parent space.
            _transform.localPosition = point.localPosition;
            
            _animator.Play(kPulseStateHash);
        }
    }
}
