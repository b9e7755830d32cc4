/*
 * Base class for one Yeti pose that shares a single Animator and Speaker with other poses. Init
 * stops any running idle loop and moves the root to this pose's point. It swaps in this pose's
 * speech bubble and animator controller when they differ. When freely is true, it starts a loop
 * that fires the subclass's randomTrigger after a random delay, forever until Cancel or the next
 * Init.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public abstract class SWL_YetiBase : MonoBehaviour
    {
        [SerializeField] private RuntimeAnimatorController _animatorController;
        [SerializeField] private BaseFlectiveSpeechBubble _speechBubble;
        /// <summary>
        /// The delay in seconds between idle triggers is drawn from this range each time, 4 to 7 by
        /// default.
        /// </summary>
        [SerializeField] private FloatRange _nextStateDelay = new FloatRange(4f, 7f);
        [SerializeField] private Transform _movableRoot;
        [SerializeField] private Transform _point;

        private Coroutine _coroutine;

        protected abstract int randomTrigger { get; }

        public void Init(bool freely, Animator animator, Speaker speaker)
        {
            // Stopping first means a repeated Init never leaves two loops running.
            this.StopCoroutineSafe(ref _coroutine);

            _movableRoot.localPosition = _point.localPosition;

            SetSpeechBubble(speaker);
            SetAnimatorController(animator);

            if (freely)
            {
                _coroutine = StartCoroutine(SetRandomTrigger(animator));
            }
        }

        public void Cancel()
        {
            this.StopCoroutineSafe(ref _coroutine);
        }

        private IEnumerator SetRandomTrigger(Animator animator)
        {
            while (true)
            {
                yield return new WaitForSeconds(_nextStateDelay.Random());
                animator.SetTrigger(randomTrigger);
            }
        }

        private void SetSpeechBubble(Speaker speaker)
        {
            // The bubble is assigned only when the Speaker does not already hold this pose's
            // bubble.
            if (false == speaker.speechBubble.AreInstanceIdsEqual(_speechBubble))
            {
                speaker.speechBubble = _speechBubble;
            }
        }

        private void SetAnimatorController(Animator animator)
        {
            // The controller is assigned only when different, so an Animator already using this
            // pose's controller is left untouched.
            if (false == animator.runtimeAnimatorController.AreInstanceIdsEqual(_animatorController))
            {
                animator.runtimeAnimatorController = _animatorController;
            }
        }

    }
}
