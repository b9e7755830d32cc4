/*
 * Animator state listener that acts only while the shared showExtraEffects flag is true. On state
 * enter it switches the entering animator to unscaled time and fires a trigger on a separate extra
 * animator; on exit it restores the update mode saved at enter.
 */
using UnityEngine;


namespace Tutorial
{
    public class TutorialModificatorExtraController : MonoBehaviour, IAnimatorStateEnterSubscriber, IAnimatorStateExitSubscriber
    {
        [SerializeField] private Animator _extraAnimator;
        [SerializeField] private AnimatorParameter      _runExtraTrigger;
        [SerializeField] private TutorialModificatorSharedData _sharedData;

        /// <summary>
        /// Only one mode is remembered, so exit restores whatever the latest enter saved, and only
        /// if showExtraEffects is still true at exit.
        /// </summary>
        private AnimatorUpdateMode _preEnterUpdateMode;


        private void Awake()
        {
            // Unscaled time lets the extra animation keep playing while Time.timeScale is slowed
            // or zero.
            _extraAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }

        #region IAnimatorStateEnterSubscriber

        void IAnimatorStateEnterSubscriber.OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_sharedData.showExtraEffects == false)
                return;

            _preEnterUpdateMode       = animator.updateMode;
            animator.updateMode       = AnimatorUpdateMode.UnscaledTime;

            _extraAnimator.SetTrigger(_runExtraTrigger);
        }

        #endregion


        #region IAnimatorStateExitSubscriber

        void IAnimatorStateExitSubscriber.OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_sharedData.showExtraEffects == false)
                return;

            animator.updateMode = _preEnterUpdateMode;
        }

        #endregion
    }
}
