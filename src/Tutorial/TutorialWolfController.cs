/*
 * Drives a tutorial wolf through animator triggers. Appear activates the object and plays its
 * entrance; RiseBag plays the bag animation, whose handler marks a phrase wait as ready. Disappear
 * plays the exit and then deactivates the object once the animator settles in the Disappeared
 * state.
 */
using UnityEngine;
using System.Collections;


namespace Tutorial
{
    public class TutorialWolfController : MonoBehaviour
    {
        [SerializeField] private PhraseAwaitTrigger _phraseAwait;
        [SerializeField] private Animator           _animator;

        private static readonly int kRiseBagTriggerHash     = Animator.StringToHash("RiseBag");
        private static readonly int kAppearTriggerHash      = Animator.StringToHash("Appear");
        private static readonly int kDisappearTriggerHash   = Animator.StringToHash("Disappear");
        private static readonly int kDisappearedStateHash   = Animator.StringToHash("Disappeared");


        public void RiseBag()
        {
            _animator.SetTrigger(kRiseBagTriggerHash);
        }

        public void Appear()
        {
            // Activation comes before the trigger because an inactive object's animator does not
            // process triggers.
            gameObject.SetActive(true);
            
            _animator.SetTrigger(kAppearTriggerHash);
        }

        public void Disappear()
        {
            _animator.SetTrigger(kDisappearTriggerHash);
            StartCoroutine(DelayedHideCoroutine());
        }

        /// <summary>
        /// Polls once per frame on layer 0 and reads the state only outside transitions, so the
        /// object hides only after fully reaching Disappeared; if that state is never reached, the
        /// loop keeps polling.
        /// </summary>
        private IEnumerator DelayedHideCoroutine()
        {
            bool hasDisappeared = false;

            while (hasDisappeared == false)
            {
                if (_animator.IsInTransition(0) == false)
                {
                    AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                    hasDisappeared = stateInfo.shortNameHash == kDisappearedStateHash;
                }

                yield return null;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Releases the phrase wait, so the phrase does not proceed until this handler runs.
        /// </summary>
        private void AnimEvent_BagRisen()
        {
            _phraseAwait.MarkAsReady();
        }
    }
}
