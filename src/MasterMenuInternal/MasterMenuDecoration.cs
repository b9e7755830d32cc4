/*
 * Shows or hides a biome's decorative element. Play makes the optional canvas group opaque and
 * fires the animator's Play trigger, while Pause and Stop make it transparent and fire their own
 * triggers. A missing canvas group or animator is simply skipped.
 */
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuDecoration : MonoBehaviour
    {
        /// <summary>
        /// Trigger names are hashed once and shared by all instances.
        /// </summary>
        private static readonly int kPauseTriggerHash = Animator.StringToHash("Pause");
        private static readonly int kPlayTriggerHash = Animator.StringToHash("Play");
        private static readonly int kStopTriggerHash = Animator.StringToHash("Stop");

        [SerializeField]
        protected BiomeNameStableEnum _biomeName;

        [SerializeField, Optional]
        protected CanvasGroup _frame = null;
        [SerializeField, Optional]
        protected Animator _animator = null;


        // === Parameters ============================================================================

        public BiomeName biomeName { get { return _biomeName.value; } }


        // === Public ================================================================================

        public void Play()
        {
            if (null != _frame)
            {
                _frame.alpha = 1f;
            }

            if (null != _animator)
            {
                // Pending Pause and Stop triggers are cleared first so that one set earlier but
                // not yet consumed cannot override Play. Pause and Stop do not clear the other
                // triggers.
                _animator.ResetTrigger(kPauseTriggerHash);
                _animator.ResetTrigger(kStopTriggerHash);
                _animator.SetTrigger(kPlayTriggerHash);
            }
        }

        public void Pause()
        {
            if (null != _frame)
            {
                _frame.alpha = 0f;
            }

            if (null != _animator)
            {
                _animator.SetTrigger(kPauseTriggerHash);
            }
        }

        public void Stop()
        {
            if (null != _frame)
            {
                _frame.alpha = 0f;
            }

            if (null != _animator)
            {
                _animator.SetTrigger(kStopTriggerHash);
            }
        }
    }
}
