/*
 * Switches the Yeti between its sitting and standing poses and plays the flower presentation. Sit
 * and Stay each cancel the other pose's idle loop before initialising their own on the shared
 * Animator and Speaker. Sitting locks the kickable and standing unlocks it.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_YetiManager : MonoBehaviour
    {
        private readonly int kIsPresentingTriggerHash = Animator.StringToHash("IsPresenting");

        [SerializeField] private Animator _animator;
        [SerializeField] private Speaker _speaker;
        [SerializeField] private KickableMaster _kickable;
        [SerializeField] private SWL_YetiBase _sit;
        [SerializeField] private SWL_YetiBase _stay;

        public void Sit(bool freely)
        {
            _kickable.Lock();

            _stay.Cancel();
            _sit.Init(freely, _animator, _speaker);
        }

        public void Stay(bool freely)
        {
            _kickable.Unlock();

            _sit.Cancel();
            _stay.Init(freely, _animator, _speaker);
        }

        /// <summary>
        /// This is bound to the PresentFlowers dialogue event in SWL_Manager.
        /// </summary>
        public void PresentFlowers()
        {
            _animator.SetTrigger(kIsPresentingTriggerHash);
        }
    }
}
