/*
 * Plays a weak or heavy glitch animation on an Animator and ends it through a Cancel trigger. From
 * Awake until OnDestroy it also listens to the master menu. It hides its camera object while the
 * menu is open and shows it again when the menu closes.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
    public class TornadoGlitch : MonoBehaviour
    {
        public enum Mode
        {
            Weak,
            Heavy
        }

        #region Editor

        [SerializeField]
        private GameObject _cameraGameObject = null;

        [SerializeField]
        private Animator _animator = null;

        #endregion

        #region Internal

        private static readonly int kHeavyStateHash = Animator.StringToHash("Heavy");
        private static readonly int kWeakStateHash = Animator.StringToHash("Weak");
        private static readonly int kCancelTriggerHash = Animator.StringToHash("Cancel");
        private void Awake()
        {
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }
        #endregion

        public void Run(Mode mode)
        {
            // Clears a Cancel trigger still pending from an earlier call so it cannot act on the
            // state just played.
            _animator.ResetTrigger(kCancelTriggerHash);

            switch(mode)
            {
                case Mode.Weak:
                    _animator.Play(kWeakStateHash);
                    break;
                case Mode.Heavy:
                    _animator.Play(kHeavyStateHash);
                    break;
            }
        }

        public void Cancel()
        {
            _animator.SetTrigger(kCancelTriggerHash);
        }

        private void OnMasterMenuStateChanged(MasterMenuState state)
        {
            // Other menu states leave the camera object as it is.
            switch(state)
            {
                case MasterMenuState.Open:
                    _cameraGameObject.SetActive(false);
                    break;
                case MasterMenuState.Closed:
                    _cameraGameObject.SetActive(true);
                    break;
            }
        }

        private void Subscribe()
        {
            MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
        }

        private void Unsubscribe()
        {
            // When the MasterMenu singleton is already destroyed, the handler is left in place, so
            // OnDestroy does not reach for MasterMenu.I.
            if(false == UnityAutoSingleton<MasterMenu, UnityAutoSingleton.ImmortalAspect>.isDestroyed)
            {
                MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
            }
        }
    }
}
